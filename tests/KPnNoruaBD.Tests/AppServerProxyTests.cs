namespace KPnNoruaBD.Tests {
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Proxies;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Xunit;
    
    
    // Publica el servicio del stand-in en un puerto local durante las pruebas
    public class Servidor : IDisposable {
        
        /// <summary>
        /// The proxies in Conectar connect to this same port, so it must match the one the host
        /// listens on.
        /// </summary>
        public const string Puerto = "18523";
        
        /// <summary>
        /// The field initializer opens the host while the fixture is being built, so the service is
        /// listening before any test uses it.
        /// </summary>
        public ServiceHost Host = AppServer.Program.Abrir(Puerto);
        
        // Reinicia el servidor en el mismo puerto (se pierden las sesiones)
        public void Reiniciar() {
            // The host is closed before it is reopened on the same port. Per-session state (user,
            // company) is lost, while the service's static Salidas and package store are kept.
            this.Host.Close();
            this.Host = AppServer.Program.Abrir(Puerto);
        }
        
        public void Dispose() {
            this.Host.Close();
        }
    }
    
    /// <summary>
    /// Through IClassFixture, xUnit builds one Servidor, passes it to the constructor for every
    /// test in this class, and disposes it after the last test.
    /// </summary>
    public class AppServerProxyTests : IClassFixture<Servidor> {
        
        private readonly Servidor servidor;
        
        public AppServerProxyTests(Servidor servidor) {
            this.servidor = servidor;
        }
        
        /// <summary>
        /// The proxy is not logged in, so any call except ProgramLogin should fail.
        /// </summary>
        private static AppServerProxy Conectar() {
            AppServerProxy proxy = new AppServerProxy();
            proxy.Set_Appserver("localhost", Servidor.Puerto);
            return proxy;
        }
        
        private static AppServerProxy Ingresar(string usuario) {
            AppServerProxy proxy = Conectar();
            object data_out;
            string txtError;
            Assert.Equal(0, proxy.ProgramLogin(new object[] { usuario, "clave" }, out data_out, out txtError));
            return proxy;
        }
        
        [Fact]
        public void ProgramLogin_devuelve_codigo_datos_y_error_del_servidor() {
            using (AppServerProxy proxy = Conectar()) {
                object data_out;
                string txtError;
                Assert.Equal(1, proxy.ProgramLogin(new object[] { "", "clave" }, out data_out, out txtError));
                Assert.Equal("Usuario requerido", txtError);
                Assert.Equal(0, proxy.ProgramLogin(new object[] { "ana", "clave" }, out data_out, out txtError));
                Assert.Equal(new object[] { "ana" }, (object[])data_out);
                Assert.Equal("", txtError);
            }
        }
        
        [Fact]
        public void Falla_del_servidor_llega_como_COMException_con_su_mensaje() {
            using (AppServerProxy proxy = Conectar()) {
                // Validar throws a FaultException; the test expects the proxy to turn it into a
                // COMException that keeps the fault text as its Message.
                COMException error = Assert.Throws<COMException>(() => proxy.GenerarRMT(new object[] { 1 }));
                Assert.Equal("Sesion no iniciada", error.Message);
            }
        }
        
        [Fact]
        public void Generic_envia_los_datos_y_DBNull_como_cadena_vacia() {
            using (AppServerProxy proxy = Ingresar("ana")) {
                object data_out;
                Assert.Equal(2, proxy.Generic(new object[] { "a", 7 }, out data_out));
                Assert.Equal(new object[] { "a", 7 }, (object[])data_out);
                Assert.Equal(1, proxy.Generic(DBNull.Value, out data_out));
                Assert.Equal(new object[] { "" }, (object[])data_out);
            }
        }
        
        [Fact]
        public void BuscarFechaServidor_devuelve_la_fecha_del_servidor() {
            using (AppServerProxy proxy = Ingresar("ana")) {
                DateTime antes = DateTime.Now;
                DateTime fecha = proxy.BuscarFechaServidor();
                // The bounds are read before and after the call. This works because server and
                // test run in the same process and share one clock.
                Assert.InRange(fecha, antes, DateTime.Now);
            }
        }
        
        [Fact]
        public void ActualizarSalidas_registra_la_salida_del_usuario() {
            using (AppServerProxy proxy = Ingresar("beto")) {
                proxy.ActualizarSalidas("NOM001");
                // Salidas is shared by all sessions and all tests, so the check is Contains. The
                // entry is the user, a space and the program code.
                Assert.Contains("beto NOM001", AppServer.AppServerService.Salidas);
            }
        }
        
        [Fact]
        public void BuscarPathProgramaArreglo_devuelve_una_ruta_por_programa() {
            using (AppServerProxy proxy = Ingresar("ana")) {
                object data_out;
                proxy.BuscarPathProgramaArreglo(new object[] { "NOM001", "CON002" }, "-x", "A", "ana", out data_out);
                Assert.Equal(new object[] { "NOM001.exe -x", "CON002.exe -x" }, (object[])data_out);
            }
        }
        
        [Fact]
        public void GenerarRMT_devuelve_la_respuesta_del_servidor() {
            using (AppServerProxy proxy = Ingresar("ana")) {
                Assert.Equal(3, proxy.GenerarRMT(new object[] { "a", "b", "c" }));
            }
        }
        
        [Fact]
        public void AsignaEmpresa_y_EjecutarSQL_usan_la_empresa_de_la_sesion() {
            using (AppServerProxy proxy = Ingresar("ana")) {
                object data_out;
                string stError;
                // The company is kept in this session's service instance, so only EjecutarSQL
                // calls on this proxy see "EMP9".
                proxy.AsignaEmpresa(new object[] { "EMP9" });
                Assert.Equal(0, proxy.EjecutarSQL(new object[] { "select 1" }, out data_out, out stError));
                Assert.Equal(new object[] { "EMP9", "select 1" }, (object[])data_out);
                // An empty statement gives 1 with "Sentencia vacia".
                Assert.Equal(1, proxy.EjecutarSQL(new object[] { "" }, out data_out, out stError));
                Assert.Equal("Sentencia vacia", stError);
            }
        }
        
        [Fact]
        public void DiviPol_devuelve_los_datos_del_servidor() {
            using (AppServerProxy proxy = Ingresar("ana")) {
                object data_out;
                string stError;
                Assert.Equal(0, proxy.DiviPol(new object[] { "05", "001" }, out data_out, out stError));
                Assert.Equal(new object[] { "05", "001" }, (object[])data_out);
            }
        }
        
        [Fact]
        public void MIDAS_escribe_y_lee_paquetes_por_el_proveedor() {
            using (AppServerProxy proxy = Ingresar("ana")) {
                // The proxy is assigned to Midas.IAppServer, so it must implement that interface.
                // The interface takes object where the service takes object[], and the proxy
                // converts between them.
                Midas.IAppServer midas = proxy;
                int errores;
                object owner = null;
                Assert.Equal(DBNull.Value, midas.AS_ApplyUpdates("dspMidas", new byte[] { 1, 2 }, 0, out errores, ref owner));
                Assert.Equal(0, errores);
                midas.AS_ApplyUpdates("dspMidas", new byte[] { 3 }, 0, out errores, ref owner);
                Assert.Contains("dspMidas", ((string)midas.AS_GetProviderNames()).Split(','));
                // Two packages were stored under "dspMidas", so the count is 2. No other test
                // writes to this provider, so the static store gives no extra packages here.
                Assert.Equal(2, midas.AS_GetParams("dspMidas", ref owner));
                Assert.Equal(4, midas.AS_DataRequest("dspMidas", new object[] { 1, 2, 3, 4 }));
                // As with Generic, DBNull is sent as a one-element array, so the length is 1.
                Assert.Equal(1, midas.AS_DataRequest("dspMidas", DBNull.Value));
                Assert.Equal("fila", midas.AS_RowRequest("dspMidas", "fila", 0, ref owner));
                object parametros = "";
                midas.AS_Execute("dspMidas", "delete", ref parametros, ref owner);
                Assert.Equal("delete", parametros);
            }
        }
        
        [Fact]
        public void AS_GetRecords_envuelve_Params_y_lo_deja_vacio() {
            using (AppServerProxy proxy = Ingresar("ana")) {
                Midas.IAppServer midas = proxy;
                int errores, recs;
                object owner = null;
                // A provider name used by no other test keeps the static store's contents for it
                // predictable.
                midas.AS_ApplyUpdates("dspLectura", new byte[] { 5, 6 }, 0, out errores, ref owner);
                midas.AS_ApplyUpdates("dspLectura", new byte[] { 7 }, 0, out errores, ref owner);
                foreach (object valor in new object[] { DBNull.Value, 5, new object[] { 1, "b" } }) {
                    object parametros = valor;
                    Assert.Equal(new byte[] { 5, 6, 7 }, midas.AS_GetRecords("dspLectura", -1, out recs, 0, null, ref parametros, ref owner));
                    Assert.Equal(2, recs);
                    Assert.Equal("", parametros);
                }
            }
        }
        
        [Fact]
        public void Tras_reiniciar_el_servidor_reconecta_o_avisa_la_inactividad() {
            using (AppServerProxy proxy = Ingresar("ana"))
            using (AppServerProxy otro = Ingresar("ana"))
            using (AppServerProxy tercero = Ingresar("ana")) {
                // The restart drops all three server sessions opened above.
                this.servidor.Reiniciar();
                object data_out;
                string stError;
                // After the restart, a fresh login through this proxy is expected to return 1 with
                // a non-empty error instead of throwing.
                Assert.Equal(1, tercero.ProgramLogin(new object[] { "ana", "clave" }, out data_out, out stError));
                Assert.NotEqual("", stError);
                Assert.Equal(0, proxy.EjecutarSQL(new object[] { "select 2" }, out data_out, out stError));
                Assert.Equal(new object[] { null, "select 2" }, (object[])data_out);
                // For this proxy the test expects a COMException whose text reports that the idle
                // time was exceeded.
                COMException error = Assert.Throws<COMException>(() => otro.BuscarFechaServidor());
                Assert.Contains("El tiempo de inactividad ha sido superado", error.Message);
            }
        }
        
        [Fact]
        public void Dispose_cierra_el_canal_abierto_y_aborta_el_fallido() {
            AppServerProxy proxy = Ingresar("ana");
            proxy.Dispose();
            // After Dispose, a call through the closed channel must surface as a COMException.
            Assert.Throws<COMException>(() => proxy.GenerarRMT(new object[] { 1 }));
            // El WCF de Mono nunca pone un canal en Faulted: se falla a mano el canal detras del proxy
            AppServerProxy fallido = Ingresar("ana");
            BindingFlags privado = BindingFlags.NonPublic | BindingFlags.Instance;
            IClientChannel com = (IClientChannel)typeof(AppServerProxy).GetField("com", privado).GetValue(fallido);
            RealProxy real = RemotingServices.GetRealProxy(com);
            // The private com field holds a transparent proxy; its RealProxy keeps the real
            // channel in a private "channel" field, and invoking CommunicationObject.Fault on that
            // channel puts it into Faulted.
            typeof(CommunicationObject).GetMethod("Fault", privado).Invoke(real.GetType().GetField("channel", privado).GetValue(real), null);
            Assert.Equal(CommunicationState.Faulted, com.State);
            fallido.Dispose();
            // Closing a faulted WCF channel throws, while Abort moves it to Closed, so this state
            // shows that Dispose aborted it.
            Assert.Equal(CommunicationState.Closed, com.State);
        }
    }
}
