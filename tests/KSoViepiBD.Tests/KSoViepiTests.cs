namespace KSoViepiBD.Tests
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using KSoViepiWCFServer;
    using Xunit;


    /// <summary>
    /// Each test hosts the stand-in server on a free localhost port and logs in as a client does.
    /// </summary>
    public class KSoViepiTests : IDisposable
    {
        /// <summary>
        /// Kept for the life of the test so that RestartHost can reopen the service on the same
        /// address the client already targets.
        /// </summary>
        private readonly int port;
        private ServiceHost host;
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test gets its own
        /// client, host and session, and no login carries over between tests.
        /// </summary>
        private readonly KSoViepi server = new KSoViepi();
        /// <summary>
        /// Set to "od" so it can be spotted in the echoed line; several calls pass it by ref, and
        /// some tests then read back what the server wrote into it.
        /// </summary>
        private object ownerData = "od";

        public KSoViepiTests()
        {
            // Binding port 0 lets the OS pick a free port. The listener is stopped right away so
            // that ServiceHost can take that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = KSoViepiWCFService.Start(port);
            server.Set_Appserver("localhost", port.ToString());
        }

        public void Dispose()
        {
            server.Dispose();
            // Abort tears the host down at once instead of waiting for open sessions to finish.
            host.Abort();
        }

        /// <summary>
        /// Asserts a result of 0, so a test that logs in fails at once if the login is refused. It
        /// returns the echoed pDataOUT.
        /// </summary>
        private object[] Login(string user)
        {
            object dataOut;
            string error;
            Assert.Equal(0, server.ProgramLogin(new object[] { user }, out dataOut, out error));
            return (object[])dataOut;
        }

        /// <summary>
        /// Closing the host drops every server session. Because instancing is PerSession, any new
        /// session starts with no user and no company.
        /// </summary>
        private void RestartHost()
        {
            host.Close();
            host = KSoViepiWCFService.Start(port);
        }

        [Fact]
        public void ProgramLoginReturnsTheServersAnswer()
        {
            Assert.Equal(new object[] { "ana" }, Login("ana"));
        }

        [Fact]
        public void GenericSendsItsArray()
        {
            Login("ana");
            object dataOut;
            Assert.Equal(2, server.Generic(new object[] { "a", 7 }, out dataOut));
            Assert.StartsWith("Generic({a, 7}) usuario=ana", (string)((object[])dataOut)[0]);
        }

        [Fact]
        public void BuscarFechaServidorReturnsTheServersTime()
        {
            Login("ana");
            // The window allows a minute either way, because the date comes from the server's
            // clock and not from the test's.
            Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasReachesTheServer()
        {
            Login("ana");
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                server.ActualizarSalidas("PRG01");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("ActualizarSalidas(PRG01)", output.ToString());
        }

        [Fact]
        public void BuscarPathProgramaArregloSendsItsArguments()
        {
            Login("ana");
            object dataOut;
            server.BuscarPathProgramaArreglo(new object[] { "P1", "P2" }, "x=1", "A", "U9", out dataOut);
            Assert.StartsWith("BuscarPathProgramaArreglo({P1, P2}, x=1, A, U9)", (string)((object[])dataOut)[0]);
        }

        [Fact]
        public void GenerarRMTReturnsTheServersCount()
        {
            Login("ana");
            Assert.Equal(3, server.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void AsignaEmpresaSetsTheCompanyOfLaterAnswers()
        {
            Login("ana");
            server.AsignaEmpresa(new object[] { "E01" });
            // The company is stored in the session's service instance, so a later call on the same
            // session ends with it.
            Assert.EndsWith("empresa=E01", (string)server.AS_GetProviderNames());
        }

        [Fact]
        public void EjecutarSQLReturnsTheSqlAndTheUser()
        {
            Login("ana");
            object dataOut;
            string error;
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            // dataOut holds the SQL text followed by the session's user, and the arrays are
            // compared element by element.
            Assert.Equal(new object[] { "SELECT 1", "ana" }, dataOut);
        }

        [Fact]
        public void AS_GetRecordsSendsItsArguments()
        {
            Login("ana");
            int recsOut;
            object parameters = new object[] { "a", "b" };
            object answer = server.AS_GetRecords("Prov", 10, out recsOut, 0, "SELECT 1", ref parameters, ref ownerData);
            Assert.StartsWith("AS_GetRecords(Prov, 10, 0, SELECT 1, {a, b}, od)", (string)answer);
            Assert.Equal(2, recsOut);
        }

        [Fact]
        public void AS_GetRecordsWrapsScalarAndDBNullParamsAndHandsBackEmpty()
        {
            Login("ana");
            int recsOut;
            object parameters = 5;
            // The scalar 5 is expected to arrive wrapped as {5}, and the null CommandText prints
            // as empty. Afterwards the client is expected to hand parameters back as "".
            Assert.StartsWith("AS_GetRecords(Prov, 1, 0, , {5}", (string)server.AS_GetRecords("Prov", 1, out recsOut, 0, null, ref parameters, ref ownerData));
            Assert.Equal(1, recsOut);
            Assert.Equal("", parameters);
            parameters = DBNull.Value;
            // DBNull.Value is expected to arrive as an empty array, {}.
            Assert.StartsWith("AS_GetRecords(Prov, 1, 0, , {}", (string)server.AS_GetRecords("Prov", 1, out recsOut, 0, null, ref parameters, ref ownerData));
            Assert.Equal(1, recsOut);
        }

        [Fact]
        public void AS_ApplyUpdatesTurnsNullIntoDBNull()
        {
            Login("ana");
            int errorCount;
            Assert.Same(DBNull.Value, server.AS_ApplyUpdates("Prov", "delta", 5, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            Assert.StartsWith("AS_ApplyUpdates(Prov, delta, 5, od)", (string)ownerData);
        }

        [Fact]
        public void AS_DataRequestSendsItsData()
        {
            Login("ana");
            Assert.StartsWith("AS_DataRequest(Prov, {d1})", (string)server.AS_DataRequest("Prov", new object[] { "d1" }));
        }

        [Fact]
        public void AS_GetProviderNamesAnswersForTheUser()
        {
            Login("ana");
            Assert.StartsWith("AS_GetProviderNames() usuario=ana", (string)server.AS_GetProviderNames());
        }

        [Fact]
        public void AS_GetParamsSendsItsArguments()
        {
            Login("ana");
            // The "od" in the echo shows that ownerData reached the server.
            Assert.StartsWith("AS_GetParams(Prov, od)", (string)server.AS_GetParams("Prov", ref ownerData));
        }

        [Fact]
        public void AS_RowRequestSendsItsArguments()
        {
            Login("ana");
            Assert.StartsWith("AS_RowRequest(Prov, row, 2, od)", (string)server.AS_RowRequest("Prov", "row", 2, ref ownerData));
        }

        [Fact]
        public void AS_ExecuteHandsBackOwnerData()
        {
            Login("ana");
            object parameters = "p";
            server.AS_Execute("Prov", "DELETE", ref parameters, ref ownerData);
            Assert.StartsWith("AS_Execute(Prov, DELETE, p, od)", (string)ownerData);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            Login("ana");
            server.Dispose();
            // After Dispose, calls are expected to throw COMException rather than a WCF exception.
            Assert.Throws<COMException>(() => server.BuscarFechaServidor());
        }

        [Fact]
        public void LoginWithEmptyUserIsRefused()
        {
            object dataOut;
            string error;
            // No login comes first here. An empty name yields 1 and the error text, and the
            // session keeps no user.
            Assert.Equal(1, server.ProgramLogin(new object[] { "" }, out dataOut, out error));
            Assert.Equal("Usuario vacío", error);
        }

        [Fact]
        public void ServerFaultBecomesCOMException()
        {
            object dataOut;
            COMException ex = Assert.Throws<COMException>(() => server.Generic(new object[] { "a" }, out dataOut));
            Assert.Equal("No hay un usuario conectado: Generic", ex.Message);
        }

        [Fact]
        public void DroppedSessionIsRebuiltWhereTheCodeRetries()
        {
            Login("ana");
            RestartHost();
            int recsOut;
            object parameters = "p";
            // After the first restart, AS_GetRecords is expected to succeed on a new session
            // logged in again as ana. The company is empty because AsignaEmpresa was never called.
            Assert.EndsWith("usuario=ana empresa=", (string)server.AS_GetRecords("Prov", 1, out recsOut, 0, "", ref parameters, ref ownerData));

            RestartHost();
            object dataOut;
            string error;
            // After the second restart, EjecutarSQL is also expected to recover the session and
            // its user.
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 2" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 2", "ana" }, dataOut);

            RestartHost();
            // AS_DataRequest is expected not to retry: the client reports the dropped session as a
            // COMException that ends in its inactivity message.
            COMException ex = Assert.Throws<COMException>(() => server.AS_DataRequest("Prov", new object[] { "d" }));
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", ex.Message);
        }
    }
}
