// Stand-in del servidor de aplicaciones Kactus, que no se puede obtener: AppServer.exe PUERTO
// publica AppServerService en net.tcp://localhost:PUERTO/IAppServerService hasta que lo maten.
namespace AppServer {
    using System.ServiceModel;
    
    
    public class Program {
        
        // Abre el servicio en el puerto dado
        public static ServiceHost Abrir(string puerto) {
            ServiceHost host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(KPnNoruaBD.ServiceReference.IAppServerService), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + puerto + "/IAppServerService");
            host.Open();
            return host;
        }
        
        public static void Main(string[] args) {
            Abrir(args[0]);
            System.Console.WriteLine("Escuchando en net.tcp://localhost:" + args[0] + "/IAppServerService");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
