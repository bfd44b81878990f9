// Plain stand-in for the application server: hosts KSoViepiWCFService until it is stopped.
// Usage: KSoViepiWCFServer.exe [port], port 8523 by default.
namespace KSoViepiWCFServer
{
    using System;
    using System.Threading;


    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8523;
            KSoViepiWCFService.Start(port);
            Console.WriteLine("Escuchando en net.tcp://localhost:" + port + "/IKSoViepiWCF");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
