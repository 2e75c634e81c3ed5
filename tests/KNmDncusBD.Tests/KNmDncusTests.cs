using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using AppServer;
using KNmDncusBD;
using Xunit;

namespace KNmDncusBD.Tests
{
    // Each test goes through KNmDncus over a real net.tcp channel to the stand-in's service class.
    public class KNmDncusTests : IDisposable
    {
        readonly string address;
        readonly KNmDncus server = new KNmDncus();
        ServiceHost host;

        public KNmDncusTests()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped only to
            // free that port for the host.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            address = "net.tcp://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/AppServer";
            listener.Stop();
            host = Program.OpenHost(address);
        }

        void RestartHost()
        {
            // Abort ends open sessions at once; new sessions on the reopened host start with user
            // and company unset.
            host.Abort();
            host = Program.OpenHost(address);
        }

        int Login(string user, out object dataOut, out string error)
        {
            // The same address serves as broker and server, since the host listens on one
            // endpoint.
            server.Set_Appserver(address, address);
            return server.ProgramLogin(new object[] { user }, out dataOut, out error);
        }

        void Login(string user)
        {
            object dataOut;
            string error;
            Assert.Equal(0, Login(user, out dataOut, out error));
        }

        public void Dispose()
        {
            server.Dispose();
            host.Abort();
        }

        [Fact]
        public void LoginIsAcceptedOrRefusedByTheServer()
        {
            object dataOut;
            string error;
            Assert.Equal(0, Login("ana", out dataOut, out error));
            Assert.Equal(new object[] { "ana" }, dataOut);
            Assert.Equal("", error);

            Assert.Equal(1, Login("", out dataOut, out error));
            Assert.Equal("Login refused: no user given", error);
        }

        [Fact]
        public void GetRecordsReturnsTheDeltaApplied()
        {
            Login("ana");
            int errors, count;
            object owner = null, parameters = "activo";
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("Records", new byte[] { 1, 2, 3 }, 0, out errors, ref owner));
            Assert.Equal(0, errors);

            Assert.Equal(new byte[] { 1, 2, 3 }, server.AS_GetRecords("Records", -1, out count, 0, null, ref parameters, ref owner));
            Assert.Equal(1, count);
            Assert.Equal("", parameters);

            parameters = new object[] { "a", "b" };
            server.AS_GetRecords("Records", -1, out count, 0, "", ref parameters, ref owner);
            Assert.Equal(2, count);
        }

        [Fact]
        public void ProviderCallsReachTheServer()
        {
            Login("ana");
            int errors;
            object owner = "owner", parameters = "p";
            server.AS_ApplyUpdates("Names", new byte[] { 9 }, 0, out errors, ref owner);
            // The provider store is static and shared with other tests, so only membership is
            // checked.
            Assert.Contains("Names", ((string)server.AS_GetProviderNames()).Split(','));
            Assert.Equal("owner", server.AS_GetParams("Names", ref owner));
            Assert.Equal("row", server.AS_RowRequest("Names", "row", 1, ref owner));
            Assert.Equal(1, server.AS_DataRequest("Names", DBNull.Value));
            Assert.Equal(3, server.AS_DataRequest("Names", new object[] { 1, 2, 3 }));
            server.AS_Execute("Names", "recalcular", ref parameters, ref owner);
        }

        [Fact]
        public void SystemCallsReachTheServer()
        {
            Login("ana");
            object dataOut;
            string error;
            server.AsignaEmpresa(new object[] { "01" });
            Assert.Equal(1, server.Generic(new object[] { "x" }, out dataOut));
            // Generic prepends the session's user and company to the input and returns the input
            // length, so {"x"} gives {"ana", "01", "x"} and 1.
            Assert.Equal(new object[] { "ana", "01", "x" }, dataOut);
            Assert.Equal(1, server.Generic(DBNull.Value, out dataOut));
            // DBNull.Value also arrives as one element, an empty string.
            Assert.Equal(new object[] { "ana", "01", "" }, dataOut);

            // Host and test share one clock, so a minute either side is ample.
            Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            server.ActualizarSalidas("NM001");
            server.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "NM001", "NM002" }, dataOut);
            Assert.Equal(2, server.GenerarRMT(new object[] { 1, 2 }));
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1 FROM DUAL" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1 FROM DUAL" }, dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void ServerFaultBecomesComException()
        {
            Login("ana");
            int count;
            object owner = null, parameters = DBNull.Value;
            // The FaultException thrown for an unknown provider must surface as a COMException
            // carrying its text.
            COMException ex = Assert.Throws<COMException>(() => server.AS_GetRecords("Missing", -1, out count, 0, "", ref parameters, ref owner));
            Assert.Contains("No data for provider Missing", ex.Message);
        }

        [Fact]
        public void ReconnectLogsInAgainAndRetries()
        {
            Login("ana");
            int errors, count;
            object owner = null, parameters = DBNull.Value, dataOut;
            string error;
            server.AsignaEmpresa(new object[] { "01" });
            server.AS_ApplyUpdates("Reconnect", new byte[] { 7 }, 0, out errors, ref owner);

            RestartHost();
            // The data survives the restart in the static store, and the following Generic shows
            // user and company restored on the new session, so KNmDncus is expected to have logged
            // in again and repeated AsignaEmpresa before retrying.
            Assert.Equal(new byte[] { 7 }, server.AS_GetRecords("Reconnect", -1, out count, 0, "", ref parameters, ref owner));
            server.Generic(DBNull.Value, out dataOut);
            Assert.Equal(new object[] { "ana", "01", "" }, dataOut);

            RestartHost();
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1 FROM DUAL" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1 FROM DUAL" }, dataOut);

            RestartHost();
            Assert.Equal(0, server.ProgramLogin(new object[] { "ana" }, out dataOut, out error));
            Assert.NotEqual("", error);

            Login("ana");
            RestartHost();
            // After a fresh Login, a restart followed by this call is expected to throw with that
            // message rather than succeed.
            COMException ex = Assert.Throws<COMException>(() => server.BuscarFechaServidor());
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
        }

        [Fact]
        public void ReconnectWithARefusedLoginThrows()
        {
            object dataOut;
            string error;
            Login("", out dataOut, out error);
            RestartHost();
            COMException ex = Assert.Throws<COMException>(() => server.EjecutarSQL(new object[] { "SELECT 1 FROM DUAL" }, out dataOut, out error));
            Assert.Equal("Login refused: no user given", ex.Message);
        }

        [Fact]
        public void CallAfterDisposeThrowsComException()
        {
            Login("ana");
            server.Dispose();
            // A disposed instance also reports calls as COMException.
            Assert.Throws<COMException>(() => server.BuscarFechaServidor());
        }
    }
}
