namespace KactusDiscovery
{
    using System.ServiceModel;


    /// <summary>
    /// Opens a session channel of contract T over net.tcp (no security) to
    /// net.tcp://{host}:{port}/{name of T}.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string host, string port)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(
                new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + host + ":" + port + "/" + typeof(T).Name));
            Channel = factory.CreateChannel();
        }

        /// <summary>
        /// The proxy from ChannelFactory.CreateChannel; it also implements IClientChannel.
        /// </summary>
        public T Channel { get; private set; }
    }
}
