/*
 * Exposes a remote application server to COM callers. Most public methods forward their arguments
 * to a WCF service channel and rethrow failures as COMException with a text message. Set_Appserver
 * must run first: it builds the channel and remembers the server and port. ProgramLogin records
 * the login input. Together these let InicializaServer rebuild the channel and log in again when
 * some calls hit a communication or timeout error, after which the call is tried once more. COM
 * variant arguments are cast or wrapped into object arrays because the service contract expects
 * arrays, and Dispose closes or aborts the channel.
 */
namespace KPnNoruaBD {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Clase AppServerProxy
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ProgIdAttribute("KPnNoruaBD.KPnNorua")]
    [System.Runtime.InteropServices.GuidAttribute("38BE621F-A226-4086-93a0-70a0c1fa5082")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class AppServerProxy : KPnNoruaBD.IAppServerProxy, Midas.IAppServer, System.IDisposable {
        
        /// <summary>
        /// Fixed inactivity text. Some handlers put it after the exception's full type name in
        /// place of the exception's own message: timeouts in the non-retrying AS_ methods, and
        /// communication and timeout errors in the later methods.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        
        // Canal
        private KPnNoruaBD.ServiceReference.IAppServerService com;
        
        /// <summary>
        /// Login input saved by ProgramLogin and sent again by InicializaServer after the channel
        /// is rebuilt; it stays null until ProgramLogin has run.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Output of the login replayed by InicializaServer, which needs an out target for it.
        /// </summary>
        private object g_data_out;
        /// <summary>
        /// Error text from the replayed login; it becomes the COMException message when that login
        /// returns 1.
        /// </summary>
        private string g_Txterror;
        /// <summary>
        /// Server and port from the last Set_Appserver call, reused by InicializaServer to build a
        /// fresh channel to the same endpoint.
        /// </summary>
        private string g_servidor;
        private string g_puerto;
        
        // Constructor
        public AppServerProxy() {
        }
        
        /// <summary>
        /// Reconnects in three steps: build a new channel from the saved server and port, then
        /// replay the saved login. ProgramLogin reports communication and timeout errors as a
        /// return of 1 with the text in g_Txterror, and that text is thrown here as a COMException.
        /// Fault and other login errors already arrive as COMExceptions from ProgramLogin.
        /// </summary>
        private void InicializaServer() {
            this.Set_Appserver(this.g_servidor, this.g_puerto);
            if ((this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1)) {
                throw new System.Runtime.InteropServices.COMException(this.g_Txterror);
            }
        }

        #region "Propiedades"
        
        // Configuracion del canal WCF 
        public void Set_Appserver(string servidor, string puerto) {
            // Saved before the channel is built so InicializaServer can later rebuild it with the
            // same endpoint.
            g_servidor = servidor;
            g_puerto = puerto;
            // Every later call, including the retries after InicializaServer, goes through the
            // channel built here.
            this.com = new KactusDiscovery.ServiceWrapper<KPnNoruaBD.ServiceReference.IAppServerService>(servidor, puerto).Channel;
        }

        // Metodo que maneja la falla del canal
        private void OnChannelFaulted(object sender, System.EventArgs e) {
        }
        
        #endregion
        
        #region "Metodos del CloudAppServer"
        
        // Metodos del appserver (Apply, GetRecords, DataRequest, GetProviderNames, GetParams, RowRequest, Execute)
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            object Returner;
            try {
                Returner = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value so the COM caller receives a null variant;
                // the retry paths apply the same mapping.
                return ((Returner != null) ? Returner : System.DBNull.Value);
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                // FaultException derives from CommunicationException, so this handler must stay
                // above the CommunicationException one, or service faults would trigger a
                // reconnect.
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                // Reconnect and repeat the call once. The repeated call runs inside the catch
                // block, so a second failure is not translated by this method's handlers.
                InicializaServer();
                Returner = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return ((Returner != null) ? Returner : System.DBNull.Value);
            }
            catch (System.TimeoutException) {
                InicializaServer();
                Returner = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return ((Returner != null) ? Returner : System.DBNull.Value);
            }
            catch (System.Exception Excepcion) {
                // Any other exception becomes a COMException whose text is the exception's full
                // type name followed directly by its message, with no separator.
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + Excepcion.Message));
            }
        }
        
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData) {
            // The service receives an empty string instead of null as command text.
            if ((CommandText == null)) {
                CommandText = "";
            }
            // A COM null for Params becomes an empty string, which the next step wraps into a
            // one-element array.
            if ((Params is System.DBNull)) {
                Params = "";
            }
            // The contract takes Params as object[]. An array passes through as it is and any
            // other value is wrapped: 5 becomes {5}, and DBNull becomes {""}.
            object[] param;
            if (((Params is object[]) && !(Params is System.DBNull))) {
                param = ((object[])(Params));
            }
            else {
                param = new object[1];
                param[0] = Params;
            }
            object Returner;
            try {
                // The service may rewrite param by reference, but the caller's Params is reset to
                // an empty string afterwards, on the retry paths too.
                Returner = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref param, ref OwnerData);
                Params = "";
                return Returner;
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                InicializaServer();
                Returner = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref param, ref OwnerData);
                Params = "";
                return Returner;
            }
            catch (System.TimeoutException) {
                InicializaServer();
                Returner = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref param, ref OwnerData);
                Params = "";
                return Returner;
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + Excepcion.Message));
            }
        }
        
        public object AS_DataRequest(string ProviderName, object Data) {
            object[] dat;
            // DBNull becomes a one-element array holding an empty string. Any other Data is cast
            // to object[] before the try block starts.
            if (!(Data is System.DBNull)) {
                dat = ((object[])(Data));
            }
            else {
                dat = new object[1];
                dat[0] = "";
            }
            try {
                return this.com.AS_DataRequest(ProviderName, dat);
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                InicializaServer();
                // Only communication errors are retried in this method.
                return this.com.AS_DataRequest(ProviderName, dat);
            }
            catch (System.TimeoutException TimeoutException) {
                // A timeout is not retried here: the caller gets the exception's type name
                // followed directly by the fixed inactivity message.
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + Excepcion.Message));
            }
        }
        
        public object AS_GetProviderNames() {
            try {
                return this.com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                // As in AS_DataRequest, a communication error reconnects and retries once, while a
                // timeout reports the inactivity message.
                InicializaServer();
                return this.com.AS_GetProviderNames();
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + Excepcion.Message));
            }
        }
        
        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            try {
                // OwnerData is passed by reference so that changes the service makes to it reach
                // the COM caller.
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                InicializaServer();
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + Excepcion.Message));
            }
        }
        
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            try {
                // Row goes to the service as it is, with no cast or wrapping, unlike the array
                // parameters of the other methods.
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                InicializaServer();
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + Excepcion.Message));
            }
        }
        
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
            try {
                this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + Excepcion.Message));
            }
        }
        
        #endregion
        
        #region "Codigo de ejemplo: GENERACION - GENERICO"
        
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError) {
            try {
                // Stored before the cast, so whatever input was last passed in, even for a failed
                // login, is what InicializaServer replays.
                this.g_data_in = p_data_in;
                // p_data_in must be an object array or null; any other type throws
                // InvalidCastException, which the last handler turns into a COMException.
                object[] data_in = ((object[]) (p_data_in));
                object[] data_out;
                // The service's return code is passed through unchanged; InicializaServer treats 1
                // as a failed login.
                int returner = com.ProgramLogin(data_in, out data_out, out p_txtError);
                p_data_out = data_out;
                return returner;
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException Excepcion) {
                // Communication and timeout errors are returned instead of thrown: result 1,
                // output 0 and the exception message. This is the case InicializaServer checks
                // for.
                p_data_out = 0;
                p_txtError = Excepcion.Message;
                return 1;
            }
            catch (System.TimeoutException TimeoutException) {
                p_data_out = 0;
                p_txtError = TimeoutException.Message;
                return 1;
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT) {
            object[] pData;
            // A COM null becomes a one-element array holding an empty string; any other value must
            // be an object array.
            if (pDataIN is System.DBNull) {
                pData = new object[1];
                pData[0] = "";
            }
            else {
                pData = ((object[]) (pDataIN));
            }
            try {
                object[] data_out;
                int returner = com.Generic(pData, out data_out);
                pDataOUT = data_out;
                return returner;
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException Excepcion) {
                // No reconnect here. A communication error is reported as its type name plus the
                // inactivity message, not with its own message.
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + Message));
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + Excepcion.Message));
            }
        }
        
        public System.DateTime BuscarFechaServidor() {
            try {
                return this.com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException Excepcion) {
                // From this method on, the type name and the message are separated by two spaces.
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Message));
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + "  " + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Excepcion.Message));
            }
        }
        
        public void ActualizarSalidas(string pStCodProg) {
            try {
                this.com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Message));
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + "  " + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Excepcion.Message));
            }
        }
        
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT) {
            try {
                object[] pArrPrograma2 = ((object[]) (pArrPrograma));
                object[] data_out;
                this.com.BuscarPathProgramaArreglo(pArrPrograma2, pStParams, pStTipUsua, pStCodUsua, out data_out);
                // The service's object array is returned through the untyped out parameter so the
                // COM caller sees a variant.
                pDataOUT = data_out;
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Message));
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + "  " + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Excepcion.Message));
            }
        }
        
        public int GenerarRMT(object pDataIN) {
            try {
                // The cast runs inside the try, so a value that is not an array reaches the caller
                // as a COMException naming InvalidCastException.
                object[] data_in = ((object[]) (pDataIN));
                return this.com.GenerarRMT(data_in);
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Message));
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + "  " + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Excepcion.Message));
            }
        }
        
        public void AsignaEmpresa(object pDataIN) {
            try {
                // Same cast-and-forward shape as GenerarRMT, with no result returned.
                object[] data_in = ((object[]) (pDataIN));
                this.com.AsignaEmpresa(data_in);
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Message));
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + "  " + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Excepcion.Message));
            }
        }
        
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError) {
            // Declared outside the try so the retry handlers can reuse them.
            object[] data_in;
            object[] data_out;
            int returner;
            try {
                data_in = ((object[]) (pDataIN));
                returner = this.com.EjecutarSQL(data_in, out data_out, out pStError);
                pDataOUT = data_out;
                return returner;
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                // In this group only EjecutarSQL reconnects and repeats the call, on both
                // communication and timeout errors. The input is cast again because data_in is not
                // definitely assigned inside a catch block.
                this.InicializaServer();
                data_in = ((object[]) (pDataIN));
                returner = this.com.EjecutarSQL(data_in, out data_out, out pStError);
                pDataOUT = data_out;
                return returner;
            }
            catch (System.TimeoutException) {
                this.InicializaServer();
                data_in = ((object[]) (pDataIN));
                returner = this.com.EjecutarSQL(data_in, out data_out, out pStError);
                pDataOUT = data_out;
                return returner;
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Excepcion.Message));
            }
        }
        
        public int DiviPol(object pDataIn, out object pDataOut, out string pStError) {
            try {
                object[] data_in = ((object[]) (pDataIn));
                object[] data_out;
                // Same cast-and-forward shape as EjecutarSQL, but failures are not retried.
                int returner = com.DiviPol(data_in, out data_out, out pStError);
                pDataOut = data_out;
                return returner;
            }
            catch (System.ServiceModel.FaultException Excepcion) {
                throw new System.Runtime.InteropServices.COMException(Excepcion.Message);
            }
            catch (System.ServiceModel.CommunicationException Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Message));
            }
            catch (System.TimeoutException TimeoutException) {
                throw new System.Runtime.InteropServices.COMException((TimeoutException.GetType().FullName + "  " + Message));
            }
            catch (System.Exception Excepcion) {
                throw new System.Runtime.InteropServices.COMException((Excepcion.GetType().FullName + "  " + Excepcion.Message));
            }
        }
        
        #endregion

        #region IDisposable Members
        
        // Dispose (Close)
        public void Dispose() {
            // There is nothing to release when Set_Appserver was never called.
            if (this.com != null) {
                // A faulted WCF channel throws on Close, so it is aborted instead; in any other
                // state it is closed.
                if ((((System.ServiceModel.IClientChannel)(this.com)).State == System.ServiceModel.CommunicationState.Faulted)) {
                    ((System.ServiceModel.IClientChannel)(this.com)).Abort();
                }
                else {
                    ((System.ServiceModel.IClientChannel)(this.com)).Close();
                }
            }
        }
        #endregion
    }
}
