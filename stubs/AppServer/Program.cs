// Starts the stand-in application server at the net.tcp address given on the command line.
using System;
using System.ServiceModel;
using System.Threading;
using KNmDncusBD.ServiceReference;

namespace AppServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            ServiceHost host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(IAppServerWcf), new NetTcpBinding(SecurityMode.None), args[0]);
            host.Open();
            Console.WriteLine("AppServer stand-in listening at " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
