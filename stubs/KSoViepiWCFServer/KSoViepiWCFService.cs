// Plain stand-in for the application server, which is another product and is not rebuilt here.
// It answers each call from its own arguments and the session's login and company, and prints
// one line for each call it receives.
namespace KSoViepiWCFServer
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using KSoViepiBD.ServiceReference;


    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KSoViepiWCFService : IKSoViepiWCF
    {
        private string user;
        private string company;

        /// <summary>
        /// Hosts the service at net.tcp://localhost:{port}/IKSoViepiWCF, one instance per session.
        /// </summary>
        public static ServiceHost Start(int port)
        {
            ServiceHost host = new ServiceHost(typeof(KSoViepiWCFService));
            host.AddServiceEndpoint(typeof(IKSoViepiWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/IKSoViepiWCF");
            host.Open();
            return host;
        }

        private static string Show(object value)
        {
            object[] array = value as object[];
            return array == null ? Convert.ToString(value) : "{" + string.Join(", ", array.Select(Show)) + "}";
        }

        /// <summary>
        /// Prints the call and returns that line as the answer. Refuses a session with no login.
        /// </summary>
        private string Answer(string operation, params object[] args)
        {
            string line = operation + "(" + string.Join(", ", args.Select(Show)) + ")";
            Console.WriteLine(line);
            if (user == null)
                throw new FaultException("No hay un usuario conectado: " + operation);
            return line + " usuario=" + user + " empresa=" + company;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin(" + Show(pDataIN) + ")");
            string name = pDataIN != null && pDataIN.Length > 0 ? pDataIN[0] as string : null;
            pDataOUT = new object[] { name };
            if (string.IsNullOrEmpty(name))
            {
                pStError = "Usuario vacío";
                return 1;
            }
            user = name;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = new object[] { Answer("Generic", (object)pDataIN) };
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Answer("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Answer("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = new object[] { Answer("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua) };
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Answer("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Answer("AsignaEmpresa", (object)pDataIN);
            company = Show(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Answer("EjecutarSQL", (object)pDataIN);
            pDataOUT = new object[] { pDataIN[0], user };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            OwnerData = Answer("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RecsOut = Params.Length;
            return Answer("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return Answer("AS_DataRequest", ProviderName, Data);
        }

        public object AS_GetProviderNames()
        {
            return Answer("AS_GetProviderNames");
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return Answer("AS_GetParams", ProviderName, OwnerData);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Answer("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            OwnerData = Answer("AS_Execute", ProviderName, CommandText, Params, OwnerData);
        }
    }
}
