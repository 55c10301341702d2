// A stand-in for the Thor climate web service (https://climateserver.example/ThorService.svc), which can't be
// reached here: it hosts the project's own contract ThorClient.ThorReference.IThorService on a plain
// BasicHttpBinding at http://localhost:PORT/ThorService.svc. Usage: ThorService.exe [port] (8731 when none).
using System;
using System.ServiceModel;
using System.Threading;
using ThorClient.ThorReference;

namespace ThorService
{
    public static class Program
    {
        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(typeof(ThorStandIn), new Uri("http://localhost:" + port + "/ThorService.svc"));
            host.AddServiceEndpoint(typeof(IThorService), new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            ServiceHost host = Open(args.Length > 0 ? int.Parse(args[0]) : 8731);
            Console.WriteLine("Thor climate service stand-in at " + host.BaseAddresses[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
