/*
 * Tests the client side of the engine's messaging against a live SSL server in the same process.
 * EchoServer wraps one SSLServerListener per test, wires every accepted connection to echo each
 * request inside a reply, and exposes counters and a task that tests await to observe server-side
 * events. Each test builds its client from EchoServer.Settings, connects, and bounds every await
 * with Wait, so a stalled operation fails the test instead of hanging it. The cases cover login,
 * replies, dropped and closed connections, a throwing handler, large bodies, refused logins and
 * certificates, status sockets and pooling.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Analytic.Engine;
using Xunit;

namespace Analytic.Engine.Tests
{
    /// <summary>A real SSLServerListener on a free port that echoes each request inside its reply.</summary>
    internal sealed class EchoServer : IDisposable
    {
        /// <summary>
        /// One self-signed certificate is created lazily and shared by all EchoServer instances, so
        /// it is made at most once per test run.
        /// </summary>
        private static readonly Lazy<X509Certificate2> Certificate = new Lazy<X509Certificate2>(CreateCertificate);
        private readonly SSLServerListener _listener;
        /// <summary>
        /// Keyed by SocketID so that a status socket's login, which names its main socket by ID,
        /// can find the main connection.
        /// </summary>
        private readonly ConcurrentDictionary<int, ServerConnection> _connections = new ConcurrentDictionary<int, ServerConnection>();

        public int Port { get; }
        /// <summary>
        /// A public field rather than a property, because Interlocked.Increment needs it by ref.
        /// The refused-login test expects 0 and the pool test expects 1.
        /// </summary>
        public int MainConnectionCount;
        /// <summary>
        /// RunContinuationsAsynchronously keeps the awaiting test's continuation off the
        /// connection's event thread that calls TrySetResult.
        /// </summary>
        public TaskCompletionSource<ServerConnection> StatusLinked { get; } = new TaskCompletionSource<ServerConnection>(TaskCreationOptions.RunContinuationsAsynchronously);

        public EchoServer()
        {
            // Binding to port 0 makes the OS pick a free port; the probe is stopped so the SSL
            // listener can bind the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener = new SSLServerListener(Port, Certificate.Value, OnConnect, Authenticate);
            _listener.StartListening();
        }

        private static X509Certificate2 CreateCertificate()
        {
            using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256);
            var san = new SubjectAlternativeNameBuilder();
            san.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(san.Build());
            // The validity runs from one day back to one day ahead, so the certificate is already
            // valid when the test starts. The subject alternative name holds the loopback IP that
            // the clients dial.
            using var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
            // The certificate is exported to PFX bytes and loaded again to get an independent copy
            // that keeps its private key; the original is disposed at the end of the method.
            return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
        }

        private static bool Authenticate(string loginString, out string errorMessage)
        {
            // Only the login string "user" succeeds. The refusal text is the exact message the
            // refused-login test asserts.
            errorMessage = loginString == "user" ? "" : "Login refused";
            return loginString == "user";
        }

        private void OnConnect(object sender, SSLServerListenerResults e)
        {
            var connection = e.Connection;
            // The connection is stored before any handler can run, so a later status login can
            // look it up.
            _connections[connection.SocketID] = connection;
            // Interlocked is used because connections can raise Connected on different threads.
            connection.Connected += (s, a) => System.Threading.Interlocked.Increment(ref MainConnectionCount);
            connection.StatusLoggedIn += (s, a) =>
            {
                // MainSocketID names the connection already logged in as main. A status login for
                // an ID not stored here would throw KeyNotFoundException.
                var main = _connections[a.MainSocketID];
                main.SetStatusSocket(connection);
                StatusLinked.TrySetResult(main);
            };
            connection.MsgReceived += (s, a) =>
            {
                // "drop" closes the connection without a reply, so the client's pending Send has
                // no answer and the test expects it to fail.
                if (a.Msg.MessageData.GetString("Text") == "drop")
                {
                    connection.Close();
                    return;
                }
                var reply = a.Msg.CreateReplyMsg();
                // The whole request map is nested under "Echo", so tests read the original fields
                // through GetMap("Echo").
                reply.MessageData.PutItem("Echo", a.Msg.MessageData);
                connection.SendMsg(reply);
            };
            // Receiving starts only after every handler is attached, so no event from the first
            // messages arrives before its handler is in place.
            connection.StartReceiving();
        }

        public static ConnectionSettings Settings(int port, string login = "user", bool ignoreCertificateErrors = true, bool statusSocket = false)
        {
            // Certificate errors are ignored by default because the server's certificate is
            // self-signed; passing false is how the untrusted-certificate case is produced.
            var settings = new ConnectionSettings { LoginString = login, IgnoreCertificateErrors = ignoreCertificateErrors, CreateStatusSocket = statusSocket };
            settings.AddServer("127.0.0.1", port);
            return settings;
        }

        public void Dispose()
        {
            // The listener stops first so no new connection is accepted while the stored ones are
            // being closed.
            _listener.StopListening();
            _listener.Dispose();
            foreach (var connection in _connections.Values)
                connection.Close();
        }
    }

    public class ConnectionTests
    {
        /// <summary>
        /// Fifteen seconds caps every awaited network step.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

        private static Msg Request(string text, int binaryLength = 0)
        {
            var msg = new Msg();
            msg.MessageData.PutValue("Text", text);
            if (binaryLength > 0)
            {
                var data = new byte[binaryLength];
                // The fixed seed 1 makes the payload the same on every run.
                new Random(1).NextBytes(data);
                msg.MessageData.PutItem("Data", new MsgDataBinary(data));
            }
            return msg;
        }

        [Fact]
        public async Task ClientLogsInSendsAndReadsReply()
        {
            using var server = new EchoServer();
            using var client = new ClientConnection(EchoServer.Settings(server.Port));

            var result = await client.Connect().WaitAsync(Wait);
            Assert.True(result.IsSuccess, result.ToString());
            Assert.True(client.IsConnected);

            var request = Request("hello");
            var reply = await client.Send(request).WaitAsync(Wait);

            // The reply carries the request's ID under "##replyid", which ties it to its request;
            // -1 is the fallback if the key is absent.
            Assert.Equal((int)request.ID, reply.MessageData.GetInt32("##replyid", -1));
            Assert.Equal("hello", reply.MessageData.GetMap("Echo").GetString("Text"));
        }

        [Fact]
        public async Task SendFailsWhenTheConnectionDropsOrIsClosed()
        {
            using var server = new EchoServer();
            var settings = EchoServer.Settings(server.Port);
            // Reconnect is off, so after the server closes the connection the client stays closed.
            settings.EnableReconnect = false;
            using var client = new ClientConnection(settings);
            Assert.True((await client.Connect().WaitAsync(Wait)).IsSuccess);

            // The first Send fails because the server closes on "drop"; the second fails because
            // the client has been closed on purpose.
            await Assert.ThrowsAsync<MessagingException>(() => client.Send(Request("drop")).WaitAsync(Wait));
            client.Close();
            await Assert.ThrowsAsync<MessagingException>(() => client.Send(Request("late")).WaitAsync(Wait));
        }

        [Fact]
        public async Task HandlerThatThrowsLeavesLaterMessagesDelivered()
        {
            using var server = new EchoServer();
            var settings = EchoServer.Settings(server.Port);
            // The reconnect delay is zero, and the test waits for Reconnected after the handler
            // throws.
            settings.IdleReconnectDelay = 0;
            using var client = new ClientConnection(settings);
            var reconnected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var delivered = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.Reconnected += (s, e) => reconnected.TrySetResult(true);
            client.MsgReceived += (s, e) =>
            {
                string text = e.Msg.MessageData.GetMap("Echo").GetString("Text");
                if (text == "throw")
                    throw new InvalidOperationException(text);
                delivered.TrySetResult(text);
            };
            Assert.True((await client.Connect().WaitAsync(Wait)).IsSuccess);

            // SendMsgAsync is not awaited for a reply; the echoed replies reach the test only
            // through MsgReceived.
            client.SendMsgAsync(Request("throw"));
            await reconnected.Task.WaitAsync(Wait);
            client.SendMsgAsync(Request("after"));

            Assert.Equal("after", await delivered.Task.WaitAsync(Wait));
        }

        [Fact]
        public async Task BodyOverFiftyThousandBytesTravelsZippedBothWays()
        {
            using var server = new EchoServer();
            using var client = new ClientConnection(EchoServer.Settings(server.Port));
            Assert.True((await client.Connect().WaitAsync(Wait)).IsSuccess);

            // The payload is 120000 random bytes. The test checks only that the same bytes come
            // back inside the echo.
            var request = Request("large", 120000);
            var reply = await client.Send(request).WaitAsync(Wait);

            Assert.Equal(request.MessageData.GetBinary("Data").Data, reply.MessageData.GetMap("Echo").GetBinary("Data").Data);
        }

        [Fact]
        public async Task RefusedLoginAndUntrustedCertificateFailTheConnect()
        {
            using var server = new EchoServer();
            // Both clients connect to one server, so MainConnectionCount covers both failed
            // attempts.
            using var refused = new ClientConnection(EchoServer.Settings(server.Port, login: "intruder"));
            using var untrusted = new ClientConnection(EchoServer.Settings(server.Port, ignoreCertificateErrors: false));

            var refusedResult = await refused.Connect().WaitAsync(Wait);
            var untrustedResult = await untrusted.Connect().WaitAsync(Wait);

            Assert.False(refusedResult.IsSuccess);
            Assert.Equal((int)ConnectionErrors.LoginFailed, refusedResult.ErrorCode);
            Assert.Equal("Login refused", refusedResult.ErrorMessage);
            Assert.False(untrustedResult.IsSuccess);
            Assert.Equal((int)ConnectionErrors.CertificateError, untrustedResult.ErrorCode);
            // Zero shows the server raised Connected for neither failed attempt.
            Assert.Equal(0, server.MainConnectionCount);
        }

        [Fact]
        public async Task StatusSocketLogsInAndCarriesPushedMessages()
        {
            using var server = new EchoServer();
            using var client = new ClientConnection(EchoServer.Settings(server.Port, statusSocket: true));
            var pushed = new TaskCompletionSource<Msg>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.MsgReceived += (s, e) => pushed.TrySetResult(e.Msg);

            Assert.True((await client.Connect().WaitAsync(Wait)).IsSuccess);
            // The server-side main connection arrives once its status socket has logged in and
            // been linked.
            var main = await server.StatusLinked.Task.WaitAsync(Wait);
            Assert.True(client.IsConnected);
            Assert.True(main.HasStatusSocket);

            main.SendStatusMsg(Request("news"));

            // A pushed message is not a reply, so Text is read at the top level rather than under
            // "Echo".
            Assert.Equal("news", (await pushed.Task.WaitAsync(Wait)).MessageData.GetString("Text"));
        }

        [Fact]
        public async Task PoolSendsTwoRequestsOverOnePooledConnection()
        {
            using var server = new EchoServer();
            // The second argument is null in this test.
            var pool = new ConnectionPool(EchoServer.Settings(server.Port), null);

            var first = await pool.Send(Request("one")).WaitAsync(Wait);
            var second = await pool.Send(Request("two")).WaitAsync(Wait);

            Assert.Equal("one", first.MessageData.GetMap("Echo").GetString("Text"));
            Assert.Equal("two", second.MessageData.GetMap("Echo").GetString("Text"));
            using var pooled = await pool.GetAvailableConnection().WaitAsync(Wait);
            Assert.True(pooled.IsConnected);
            // One server connection shows that both sends and the fetched connection shared a
            // single pooled connection.
            Assert.Equal(1, server.MainConnectionCount);
        }
    }
}
