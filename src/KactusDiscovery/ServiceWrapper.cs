using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds the session channel to the WCF application server: the messages are addressed to the
    /// server and sent through the broker that balances the load.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        /// <param name="broker">El Broker para el balanceo del WCF</param>
        /// <param name="server">El server donde se encuentra el WCF</param>
        public ServiceWrapper(string broker, string server)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None));
            Channel = factory.CreateChannel(new EndpointAddress(server), new Uri(broker));
        }
    }
}
