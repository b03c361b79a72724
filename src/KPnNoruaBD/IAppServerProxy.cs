/*
 * Declares the COM-visible interface for the login and business operations that AppServerProxy
 * forwards to the service. Its object parameters carry COM variants that the proxy casts to object
 * arrays.
 */
namespace KPnNoruaBD {
    using System;
    using System.Runtime.InteropServices;
    
    
    [GuidAttribute("69920716-27DB-43FC-9AF5-89A128AF262D")]
    [ComVisibleAttribute(true)]
    public interface IAppServerProxy {
        
        /// <summary>
        /// Must be called before the other members, since each of them uses the channel this
        /// builds.
        /// </summary>
        void Set_Appserver(string servidor, string puerto);
        
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);
        
        DateTime BuscarFechaServidor();
        
        void ActualizarSalidas(string pStCodProg);
        
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        
        int GenerarRMT(object pDataIN);
        
        void AsignaEmpresa(object pDataIN);
        
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

        int DiviPol(object pDataIn, out object pDataOut, out string pStError);
        
   }
}
