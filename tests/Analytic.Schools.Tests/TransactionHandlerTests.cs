/*
 * Runs ServerCommonTransactionHandler against a StandInServer on a loopback port, shared by all
 * tests through an xUnit class fixture. The fixture writes an update file and a chart definition
 * into temporary folders, starts the server, then opens and initialises one ClientConnection. The
 * tests then send update checks and chart saves and loads over that connection. One test opens its
 * own connection to a port with nothing listening.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Analytic.Engine;
using AnalyticServer;
using Xunit;

namespace Analytic.Schools.Tests
{
    /// <summary>
    /// The transaction handlers against the stand-in server, started here on 127.0.0.1 at a free port.
    /// </summary>
    public class TransactionHandlerTests : IClassFixture<TransactionHandlerTests.Server>
    {
        /// <summary>
        /// Created once for the class; xUnit calls Dispose after its tests, which closes the
        /// connection before the server.
        /// </summary>
        public class Server : IDisposable
        {
            public string Updates { get; } = Directory.CreateTempSubdirectory().FullName;
            public string Data { get; } = Directory.CreateTempSubdirectory().FullName;
            public byte[] FileContents { get; } = { 1, 2, 3, 4, 5 };
            public StandInServer StandIn { get; }
            public ClientConnection Connection { get; }
            public ConnectionResult Connected { get; }

            public Server()
            {
                // The update folder holds Client.dll with these five bytes; the update tests
                // compare their MD5.
                File.WriteAllBytes(Path.Combine(Updates, "Client.dll"), FileContents);
                var chart = new Chart();
                chart.AddField(new ChartField { ID = 101, Name = "Account", Code = "A4", Pattern = "9999" });
                var chartFile = new MsgDataMap();
                chartFile.PutItem("Chart", chart);
                // The chart has one field, code A4 with ID 101, saved as JSON under a Chart key;
                // the chart row test saves values for this field ID.
                File.WriteAllText(Path.Combine(Data, "chart.json"), chartFile.ToJson().ToString());

                int port = FreePort();
                StandIn = new StandInServer(port, Updates, Data);
                Connection = Connect(port);
                // Initialize is awaited synchronously because a constructor cannot be async; its
                // result is kept for the tests to check.
                Connected = new ServerCommonTransactionHandler(Connection).Initialize().GetAwaiter().GetResult();
            }

            public void Dispose()
            {
                Connection.Dispose();
                StandIn.Dispose();
            }
        }

        private readonly Server server;

        public TransactionHandlerTests(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// Binds to port 0 so the OS picks a free port, reads it, then releases it for the caller
        /// to use.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static ClientConnection Connect(int port)
        {
            // One attempt per server, so a connection to a port with nothing listening fails after
            // a single try; certificate errors are ignored for the local server.
            var settings = new ConnectionSettings { LoginString = "tester", IgnoreCertificateErrors = true, ConnectAttemptsPerServer = 1 };
            settings.AddServer("127.0.0.1", port);
            return new ClientConnection(settings);
        }

        [Fact]
        public async Task RefusedRequestEndsInServerExceptionWithTheServersMessage()
        {
            var handler = new ServerCommonTransactionHandler(server.Connection);

            // A file name with a parent-directory part is refused, and the handler raises
            // ServerException carrying the server's text.
            var refused = await Assert.ThrowsAsync<ServerException>(() => handler.CheckClientFileNeedsUpdate(new AssemblyInfo { FileName = "../Client.dll" }));
            Assert.Equal("There is no update file named '../Client.dll'.", refused.Message);
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public async Task ClientFileNeedsUpdateOnlyWhenItsMD5Differs(bool changed, bool needsUpdate)
        {
            var handler = new ServerCommonTransactionHandler(server.Connection);
            byte[] contents = changed ? new byte[] { 9 } : server.FileContents;
            // The MD5 is sent as lowercase hex. A hash of the file's own bytes means no update is
            // needed; any other content means one is.
            var info = new AssemblyInfo { FileName = "Client.dll", MD5 = Convert.ToHexString(MD5.HashData(contents)).ToLowerInvariant() };

            Assert.Equal(needsUpdate, await handler.CheckClientFileNeedsUpdate(info));
        }

        [Fact]
        public async Task ChartRowsSavedAreLoadedBack()
        {
            var handler = new ServerCommonTransactionHandler(server.Connection);

            Assert.True(server.Connected.IsSuccess);
            // Rows are saved out of order and are expected to load back as 1000 then 2000.
            await handler.SaveChartRows(new[]
            {
                new ChartValue { ID = 2, FieldID = 101, Value = "2000", Description = "Second" },
                new ChartValue { ID = 1, FieldID = 101, Value = "1000", Description = "First" },
            });
            var chart = await handler.LoadChart();
            // LoadChart returns the fields and LoadChartRows fills their rows, so the two calls
            // run in this order.
            await handler.LoadChartRows(chart);

            Assert.Equal(new[] { "1000 First", "2000 Second" }, chart.GetChartField("A4").Rows.Select(x => $"{x.Value} {x.Description}"));
        }

        [Fact]
        public async Task InitializeFailsWhereNoServerListens()
        {
            // A fresh free port with no listener: Initialize reports failure in its result instead
            // of throwing.
            using var connection = Connect(FreePort());

            var result = await new ServerCommonTransactionHandler(connection).Initialize();

            Assert.False(result.IsSuccess);
        }
    }
}
