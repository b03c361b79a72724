// Ejemplo: la parte del cliente Kactus. Example.exe SERVIDOR PUERTO USUARIO CLAVE
namespace Example {
    
    
    /// <summary>
    /// Only a return of 1 from ProgramLogin counts as a failed login; then the error text is
    /// printed and the process exits with code 1.
    /// </summary>
    public class Program {
        
        public static int Main(string[] args) {
            KPnNoruaBD.AppServerProxy proxy = new KPnNoruaBD.AppServerProxy();
            proxy.Set_Appserver(args[0], args[1]);
            object data_out;
            string txtError;
            if ((proxy.ProgramLogin(new object[] { args[2], args[3] }, out data_out, out txtError) == 1)) {
                System.Console.WriteLine(txtError);
                return 1;
            }
            // The server date is read only after a successful login, and the proxy is disposed
            // before returning 0.
            System.Console.WriteLine(proxy.BuscarFechaServidor());
            proxy.Dispose();
            return 0;
        }
    }
}
