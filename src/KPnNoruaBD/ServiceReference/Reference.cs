/*
 * Declares the WCF service contract that AppServerProxy calls through its channel. Each operation
 * names the SOAP action and reply action the server has to match. Operations with object-typed
 * slots declare object[] as a known type so arrays can travel in them. Several parameters here are
 * typed object[] where the COM-facing proxy takes object, which is why the proxy casts or wraps
 * variant arguments before each call.
 */
namespace KPnNoruaBD.ServiceReference {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKPnNoruaWCF", SessionMode=global::System.ServiceModel.SessionMode.Required)]
    public interface IAppServerService {
        
        /// <summary>
        /// The Action and ReplyAction strings are matched against the server's operations, so
        /// changing them breaks the call even if the method name stays the same.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKPnNoruaWCF/AS_ApplyUpdatesResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/AS_GetRecords", ReplyAction="http://kactus/IKPnNoruaWCF/AS_GetRecordsResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/AS_DataRequest", ReplyAction="http://kactus/IKPnNoruaWCF/AS_DataRequestResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKPnNoruaWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/AS_GetParams", ReplyAction="http://kactus/IKPnNoruaWCF/AS_GetParamsResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/AS_RowRequest", ReplyAction="http://kactus/IKPnNoruaWCF/AS_RowRequestResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/AS_Execute", ReplyAction="http://kactus/IKPnNoruaWCF/AS_ExecuteResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/ProgramLogin", ReplyAction="http://kactus/IKPnNoruaWCF/ProgramLoginResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/Generic", ReplyAction="http://kactus/IKPnNoruaWCF/GenericResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        /// <summary>
        /// This operation has no object-typed parameters or result, and it declares no known type.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKPnNoruaWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/ActualizarSalidas", ReplyAction="http://kactus/IKPnNoruaWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKPnNoruaWCF/BuscarPathProgramaArregloResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/GenerarRMT", ReplyAction="http://kactus/IKPnNoruaWCF/GenerarRMTResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/AsignaEmpresa", ReplyAction="http://kactus/IKPnNoruaWCF/AsignaEmpresaResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/EjecutarSQL", ReplyAction="http://kactus/IKPnNoruaWCF/EjecutarSQLResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKPnNoruaWCF/DiviPol", ReplyAction="http://kactus/IKPnNoruaWCF/DiviPolResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int DiviPol(object[] pDataIn, out object[] pDataOut, out string pStError);

    }
}
