// Starts the stand-in application server at the net.tcp address given on the command line.
using System;
using System.ServiceModel;
using System.Threading;
using KNmDncusBD.ServiceReference;

namespace AppServer
{
    public static class Program
    {
        /// <summary>
        /// Hosts the stand-in service at the address, with the binding ServiceWrapper uses.
        /// </summary>
        public static ServiceHost OpenHost(string address)
        {
            ServiceHost host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(IAppServerWcf), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            OpenHost(args[0]);
            Console.WriteLine("AppServer stand-in listening at " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
