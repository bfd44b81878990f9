// Does what a client program does: Example.exe [host] [port] [user]
namespace Example
{
    using System;


    public static class Program
    {
        public static void Main(string[] args)
        {
            // Arguments are positional, so giving only a host keeps the default port and user;
            // "Example.exe srv" connects to srv:8523 as demo.
            string host = args.Length > 0 ? args[0] : "localhost";
            string port = args.Length > 1 ? args[1] : "8523";
            string user = args.Length > 2 ? args[2] : "demo";

            using (KSoViepiBD.KSoViepi server = new KSoViepiBD.KSoViepi())
            {
                // Set before the first call, as the tests also do, so that every call goes to this
                // host and port.
                server.Set_Appserver(host, port);
                object dataOut;
                string error;
                Console.WriteLine("ProgramLogin: " + server.ProgramLogin(new object[] { user }, out dataOut, out error) + " " + error);
                Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());
                server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error);
                Console.WriteLine("EjecutarSQL: " + string.Join(", ", (object[])dataOut));
                int recsOut;
                object parameters = "p1";
                object ownerData = null;
                Console.WriteLine("AS_GetRecords: " + server.AS_GetRecords("Proveedor", -1, out recsOut, 0, "SELECT 1", ref parameters, ref ownerData));
            }
        }
    }
}
