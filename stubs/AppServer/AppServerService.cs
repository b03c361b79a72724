// Stand-in del servidor de aplicaciones Kactus: cada respuesta se calcula de la llamada,
// de la sesion (usuario, empresa) o del almacen de paquetes compartido por todas las sesiones.
namespace AppServer {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    
    
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : KPnNoruaBD.ServiceReference.IAppServerService {
        
        // Salidas registradas por el proceso
        public static readonly List<string> Salidas = new List<string>();
        
        // Paquetes de datos por proveedor, compartidos por todas las sesiones
        static readonly Dictionary<string, List<byte[]>> Paquetes = new Dictionary<string, List<byte[]>>();
        
        private string usuario;
        private object empresa;
        
        private void Validar() {
            if (this.usuario == null) {
                throw new FaultException("Sesion no iniciada");
            }
        }
        
        private static List<byte[]> PaquetesDe(string ProviderName) {
            List<byte[]> lista;
            if (!Paquetes.TryGetValue(ProviderName, out lista)) {
                lista = new List<byte[]>();
                Paquetes[ProviderName] = lista;
            }
            return lista;
        }
        
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            string user = ((pDataIN != null) && (pDataIN.Length > 0)) ? Convert.ToString(pDataIN[0]) : "";
            if (user == "") {
                pDataOUT = null;
                pStError = "Usuario requerido";
                return 1;
            }
            this.usuario = user;
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }
        
        public int Generic(object[] pDataIN, out object[] pDataOUT) {
            this.Validar();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }
        
        public DateTime BuscarFechaServidor() {
            this.Validar();
            return DateTime.Now;
        }
        
        public void ActualizarSalidas(string pStCodProg) {
            this.Validar();
            lock (Salidas) {
                Salidas.Add(this.usuario + " " + pStCodProg);
            }
            Console.WriteLine(this.usuario + " " + pStCodProg);
        }
        
        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT) {
            this.Validar();
            pDataOUT = pArrPrograma.Select(programa => (object)(programa + ".exe " + pStParams)).ToArray();
        }
        
        public int GenerarRMT(object[] pDataIN) {
            this.Validar();
            return pDataIN.Length;
        }
        
        public void AsignaEmpresa(object[] pDataIN) {
            this.Validar();
            this.empresa = pDataIN[0];
        }
        
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            this.Validar();
            string sentencia = Convert.ToString(pDataIN[0]);
            if (sentencia == "") {
                pDataOUT = null;
                pStError = "Sentencia vacia";
                return 1;
            }
            pDataOUT = new object[] { this.empresa, sentencia };
            pStError = "";
            return 0;
        }
        
        public int DiviPol(object[] pDataIn, out object[] pDataOut, out string pStError) {
            this.Validar();
            pDataOut = pDataIn;
            pStError = "";
            return 0;
        }
        
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            this.Validar();
            lock (Paquetes) {
                PaquetesDe(ProviderName).Add((byte[])Delta);
            }
            ErrorCount = 0;
            return null;
        }
        
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData) {
            this.Validar();
            lock (Paquetes) {
                List<byte[]> lista = PaquetesDe(ProviderName);
                RecsOut = lista.Count;
                return lista.SelectMany(paquete => paquete).ToArray();
            }
        }
        
        public object AS_DataRequest(string ProviderName, object[] Data) {
            this.Validar();
            return Data.Length;
        }
        
        public object AS_GetProviderNames() {
            this.Validar();
            lock (Paquetes) {
                return string.Join(",", Paquetes.Keys);
            }
        }
        
        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            this.Validar();
            lock (Paquetes) {
                return PaquetesDe(ProviderName).Count;
            }
        }
        
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            this.Validar();
            return Row;
        }
        
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
            this.Validar();
            Params = CommandText;
        }
    }
}
