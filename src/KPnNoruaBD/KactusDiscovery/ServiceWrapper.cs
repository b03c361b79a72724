namespace KactusDiscovery {
    using System.ServiceModel;
    
    
    /// <summary>
    /// Envoltura del canal WCF hacia el servidor de aplicaciones Kactus
    /// </summary>
    public class ServiceWrapper<T> {
        
        // Canal creado por la fabrica
        public T Channel { get; private set; }
        
        public ServiceWrapper(string servidor, string puerto) {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/" + typeof(T).Name));
            this.Channel = factory.CreateChannel();
        }
    }
}
