/*
 * Accepts TCP clients on every local IPv4 interface at a chosen port, wraps each in an SslStream
 * and completes a server-side TLS handshake with the stored certificate before handing the result
 * on. StartListening arms an asynchronous accept. OnAcceptConnection re-arms it for the next
 * client and starts the handshake, passing the stream and client along in an AcceptAsyncResult.
 * OnAuthenticateAsServer finishes the handshake, builds a ServerConnection around a SecureSocket
 * and passes it to the connect delegate. Exceptions in either callback dispose the stream and are
 * reported through SocketError rather than thrown, and _isStarted lets the callbacks stop
 * re-arming after StopListening.
 */
namespace Analytic.Engine
{
    using System;
    using System.Net;
    using System.Net.Security;
    using System.Net.Sockets;
    using System.Security.Authentication;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;

    /// <summary>
    /// SSLServerListener object.
    /// </summary>
    /// <remarks>
    /// A SSLServerListener object is used to listen for and accept incoming SSL connections.
    /// </remarks>
    public class SSLServerListener : IDisposable
    {
        /// <summary>
        /// The server certificate.
        /// </summary>
        private X509Certificate _sslCertificate;

        /// <summary>
        /// The connection callback to invoke when an incoming connection is accepted.
        /// </summary>
        private SSLServerListenerConnectDelegate _connectionCallback;

        /// <summary>
        /// Whether or not the listener is started.
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Whether or not the listener is disposed.
        /// </summary>
        private int _isDisposed;

        /// <summary>
        /// The TCP port to listen on.
        /// </summary>
        private int _listenPort;

        /// <summary>
        /// The TCP listener socket.
        /// </summary>
        private TcpListener _listener;

        /// <summary>
        /// The authentication callback handler.
        /// </summary>
        private AuthenticationCallback AuthenticationCallback { get; set; }

        /// <summary>
        /// Event that is fired when an error occurs while listening or accepting a connection.
        /// </summary>
        public event SSLServerListenerErrorEventHandler SocketError;

        /// <summary>
        /// Class destructor.
        /// </summary>
        ~SSLServerListener()
        {
            // The finalizer runs the same Dispose path, so a listener that is never disposed still
            // stops its socket when collected; an explicit Dispose suppresses this finalizer.
            Dispose();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listenPort">The port to wait for an incoming connection on.</param>
        /// <param name="serverCertificate">The local server's SSL certificate.</param>
        /// <param name="callback">The callback method to execute when an incoming connection is accepted.</param>
        /// <param name="authenticationCallback">The authentication callback handler.</param>
        public SSLServerListener(int listenPort, X509Certificate serverCertificate, SSLServerListenerConnectDelegate callback, AuthenticationCallback authenticationCallback = null)
        {
            // Both bounds are inclusive, so 0 and 65535 pass; a port outside that range fails here
            // instead of later, when the TcpListener is built in StartListening.
            if (listenPort < 0 || listenPort > 65535)
            {
                throw new ArgumentOutOfRangeException("listenPort");
            }

            // A missing certificate is rejected at construction because every handshake in
            // OnAuthenticateAsServer presents it.
            _sslCertificate = serverCertificate ?? throw new ArgumentNullException("serverCertificate");

            // The delegate is invoked once for each connection whose handshake succeeds.
            _connectionCallback = callback;
            _listenPort = listenPort;
            _isDisposed = 0;
            // This value, which may be null, is passed unchanged to every ServerConnection built
            // in OnAuthenticateAsServer.
            AuthenticationCallback = authenticationCallback;
        }

        /// <summary>
        /// Frees all resources used by the object.
        /// </summary>
        public void Dispose()
        {
            // Interlocked.Increment makes only the first caller see 1, so repeated or concurrent
            // calls from user code and the finalizer stop the socket and suppress finalization
            // just once.
            if (Interlocked.Increment(ref _isDisposed) == 1)
            {
                if (_listener != null)
                {
                    _listener.Stop();
                }

                _listener = null;

                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Starts the listener.
        /// </summary>
        public void StartListening()
        {
            // Repeated calls while started return here, so this method arms only one accept chain.
            if (_isStarted)
            {
                return;
            }

            // The listener is created once and reused across later stop and start cycles until
            // Dispose clears the field.
            if (_listener == null)
            {
                _listener = new TcpListener(IPAddress.Any, _listenPort);
            }

            if (_listener != null)
            {
                // Start must come before BeginAcceptTcpClient, which needs a listening socket; the
                // listener itself travels as the async state, so the callback works on the
                // instance that was armed.
                _listener.Start();

                // Set a callback to accept an incoming connection.  Note that the AsyncState will have the listener (for use by the callback method).
                _listener.BeginAcceptTcpClient(new AsyncCallback(OnAcceptConnection), _listener);

                // The flag is set only after the accept is armed, so if Start throws, the listener
                // still counts as not started.
                _isStarted = true;
            }
            else
            {
                SocketError?.Invoke(this, new SSLServerListenerErrorEventArgs("Error starting SSL listener."));
            }
        }

        /// <summary>
        /// Stops the listener.
        /// </summary>
        public void StopListening()
        {
            if (!_isStarted)
            {
                return;
            }

            // The flag is cleared before Stop so that an accept callback firing once the socket
            // stops sees it cleared in OnAcceptConnection and returns without re-arming.
            _isStarted = false;

            // Stop the listener.
            _listener?.Stop();
        }

        /// <summary>
        /// Called whenever a asynchronous connection is received.
        /// </summary>
        /// <param name="result">Result of the async start request.</param>
        private void OnAcceptConnection(IAsyncResult result)
        {
            // Ends the accept chain after StopListening; the result is not ended here, so no
            // client is taken from it.
            if (!_isStarted)
            {
                return;
            }

            // Get the listener from the asynchronous result.
            TcpListener listener = result.AsyncState as TcpListener;

            // This check sits outside the try, so its exception escapes the callback instead of
            // being reported through SocketError.
            if (listener == null)
            {
                throw new InvalidNullStateException("listener");
            }

            // The stream is declared outside the try so the catch can dispose it. The arguments
            // false, SslProtocols.None and false below ask no certificate of the client, let the
            // system choose the protocol and skip revocation checks.
            SslStream newStream = null;

            // Re-arming comes before EndAcceptTcpClient so the next client can be accepted while
            // this one handshakes, and so an accept that fails here still leaves a new accept
            // pending.
            try
            {
                // Ensure that the listener will listen for further connection requests.
                listener.BeginAcceptTcpClient(new AsyncCallback(OnAcceptConnection), listener);

                // Accept the incoming client connection.
                TcpClient client = listener.EndAcceptTcpClient(result);

                // leaveInnerStreamOpen=false so that the inner stream is disposed when this object is disposed.
                newStream = new SslStream(client.GetStream(), false);

                // Authenticate the stream as a secure server stream using the specified certificate.
                newStream.BeginAuthenticateAsServer(
                                _sslCertificate,
                                false,
                                SslProtocols.None,
                                false,
                                new AsyncCallback(OnAuthenticateAsServer),
                                new AcceptAsyncResult(newStream, client)
                                );
            }
            catch (Exception exception)
            {
                // The stream was built with leaveInnerStreamOpen false, so disposing it also
                // closes the client's network stream; if EndAcceptTcpClient failed, newStream is
                // still null and nothing is disposed.
                if (newStream != null)
                {
                    newStream.Dispose();
                    newStream = null;
                }
                // Only the exception message is passed on; with no subscriber the error is
                // dropped.
                SocketError?.Invoke(this, new SSLServerListenerErrorEventArgs(exception.Message));
                return;
            }
        }

        /// <summary>
        /// Called when server authentication of an accepted connection completes.
        /// </summary>
        /// <param name="result">Result of the async connect request.</param>
        private void OnAuthenticateAsServer(IAsyncResult result)
        {
            SslStream sslStream = null;

            try
            {
                // The state is the AcceptAsyncResult built in OnAcceptConnection, carrying the
                // stream being authenticated and the TcpClient whose remote endpoint is read
                // below.
                AcceptAsyncResult state = result.AsyncState as AcceptAsyncResult;

                if (state == null)
                {
                    throw new InvalidNullStateException("AsyncState");
                }

                // get the stream that we made
                sslStream = state.SslStream;

                // A null stream ends the callback silently, with no connection and no error
                // raised.
                if (sslStream == null) return;

                // EndAuthenticateAsServer rethrows any handshake failure, which the catch then
                // reports; nothing after this line runs for a failed handshake.
                sslStream.EndAuthenticateAsServer(result);

                // Create a connection object with your provided SecureSocket.
                SecureSocket socket = SecureSocket.CreateServerSocket(sslStream);
                // The TcpClient is attached to the socket so that the client, and its remote
                // endpoint read just below, stay reachable from the connection.
                socket.TcpClient = state.TcpClient;

                // Create the Msg connection using the base SecureSocket.
                ServerConnection connection = new ServerConnection(socket, AuthenticationCallback)
                {
                    RemoteEndPoint = (IPEndPoint)socket.TcpClient.Client.RemoteEndPoint
                };

                // Invoke the callback with the ServerConnection
                _connectionCallback.Invoke(this, new SSLServerListenerResults(connection));
            }
            catch (Exception exception)
            {
                // Any failure in this method, including an exception thrown by the connect
                // delegate, disposes the stream, and with it the client connection.
                if (sslStream != null)
                {
                    sslStream.Dispose();
                    sslStream = null;
                }

                SocketError?.Invoke(this, new SSLServerListenerErrorEventArgs(exception.Message));
                return;
            }
        }

        /// <summary>
        /// Async result state for Accepting a new client.
        /// </summary>
        private class AcceptAsyncResult
        {
            /// <summary>
            /// The SslStream created.
            /// </summary>
            public SslStream SslStream;

            /// <summary>
            /// The tcp client created.
            /// </summary>
            public TcpClient TcpClient;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="sslStream">The SslStream created.</param>
            /// <param name="tcpClient">The connected socket for the client.</param>
            public AcceptAsyncResult(SslStream sslStream, TcpClient tcpClient)
            {
                // This pair is the only state the handshake callback receives, so both must be set
                // here.
                SslStream = sslStream;
                TcpClient = tcpClient;
            }
        }
    }
}
