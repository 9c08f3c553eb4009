/*
 * Wraps one TCP connection in a TLS stream and exposes event-driven asynchronous connect, receive
 * and send. A client socket comes from CreateClientSocket and AsyncConnect, which chains the TCP
 * connect, the TLS client handshake and a final ConnectSuccess or ConnectFailure. A server socket
 * wraps an SslStream it is handed and counts as open at once. Once open, AsyncReceive keeps one
 * read pending and re-arms itself after each chunk, passing copies to ReceivedDataCallback, while
 * AsyncSend allows one write at a time. Errors in completions are not thrown but raised as failure
 * events with a code and message, and the Closed flag set by Close makes pending completions
 * return early.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.IO;
using System.Threading;

namespace Analytic.Engine
{
    internal class SecureSocket : IDisposable, ISocket
    {
        /// <summary>
        /// Error code passed to ConnectFailure when the TLS handshake throws
        /// AuthenticationException. Other failures here report a socket error code or 0, so
        /// handlers can tell a handshake rejection apart.
        /// </summary>
        public const int AuthenticationErrorCode = 11998;

        private string HostName { get; set; } = "";
        private RemoteCertificateValidationCallback CertificateValidationCallback { get; set; }
        /// <summary>
        /// A counter rather than a flag: Dispose increments it atomically, and only the call that
        /// moves it to 1 does the cleanup, whether that call comes from Close or from the
        /// finalizer.
        /// </summary>
        private int _isDisposed = 0;

        public TcpClient TcpClient { get; set; }
        public System.Net.Security.SslStream SocketStream { get; set; }
        public bool Connected { get; set; }
        /// <summary>
        /// Client sockets start closed and not connected and change only after the TLS handshake
        /// succeeds. Close sets them back, which makes pending read and write completions return
        /// early.
        /// </summary>
        public bool Closed { get; set; } = true;
        public event EventHandler ConnectSuccess;
        public event SocketErrorEventHandler ConnectFailure;
        public event SocketErrorEventHandler SendFailure;
        public event SocketErrorEventHandler ReceiveFailure;
        private bool Receiving { get; set; }
        private bool Sending { get; set; }
        /// <summary>
        /// One read buffer reused by every BeginRead, so a single read yields at most 10000 bytes.
        /// OnReceived copies each chunk out before the next read overwrites it.
        /// </summary>
        private byte[] Buffer { get; } = new byte[10000];
        public ReceivedDataCallback ReceivedDataCallback { get; set; }

        /// <summary>
        /// Client sockets start closed and need AsyncConnect. The callback, if given, replaces the
        /// default certificate check of SslStream.
        /// </summary>
        public static SecureSocket CreateClientSocket(RemoteCertificateValidationCallback certValidationCallback)
        {
            return new SecureSocket(certValidationCallback);
        }

        /// <summary>
        /// Server sockets wrap an SslStream that was set up elsewhere and count as open, so
        /// AsyncReceive and AsyncSend work without AsyncConnect.
        /// </summary>
        public static SecureSocket CreateServerSocket(SslStream stream)
        {
            return new SecureSocket(stream);
        }

        private SecureSocket(RemoteCertificateValidationCallback certValidationCallback)
        {
            CertificateValidationCallback = certValidationCallback;
        }

        private SecureSocket(SslStream stream)
        {
            SocketStream = stream;
            Closed = false;
            Connected = true;
        }

        ~SecureSocket()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (Interlocked.Increment(ref _isDisposed) == 1)
            {
                if (TcpClient != null)
                {
                    TcpClient.Close();
                    TcpClient = null;
                }

                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Marks the socket closed, then starts the chain BeginConnect, OnConnected,
        /// BeginAuthenticateAsClient and OnAuthenticateAsClient, which ends by raising
        /// ConnectSuccess or ConnectFailure. Any earlier TcpClient is closed first, so a reconnect
        /// does not leave the old connection open.
        /// </summary>
        public void AsyncConnect(string hostname, IPEndPoint remoteEndPoint)
        {
            Closed = true;
            Connected = false;

            if (remoteEndPoint == null)
            {
                throw new ArgumentNullException("Null parameter passed to ConnectAsync()");
            }

            // Kept for OnConnected, where it is the target host that SslStream checks the server
            // certificate against.
            HostName = hostname;

            if (TcpClient != null)
                TcpClient.Close();

            if (Interlocked.Exchange(ref _isDisposed, 0) != 0)
                GC.ReRegisterForFinalize(this);

            TcpClient = new TcpClient(remoteEndPoint.AddressFamily);
            try
            {
                TcpClient.BeginConnect(remoteEndPoint.Address, remoteEndPoint.Port, OnConnected, null);
            }
            catch (Exception e)
            {
                ConnectFailure?.Invoke(this, new SocketErrorEventArgs(0, e.Message));
            }
        }

        public void Close()
        {
            Closed = true;
            Connected = false;
            Dispose();
        }

        /// <summary>
        /// EndConnect rethrows any connect error, so it reaches the catch blocks and becomes
        /// ConnectFailure. The handshake allows TLS 1.2 only, sends no client certificate, skips
        /// revocation checks and passes the stream as async state for OnAuthenticateAsClient.
        /// </summary>
        private void OnConnected(IAsyncResult result)
        {
            SslStream stream = null;

            try
            {
                if (TcpClient == null)
                    throw new InvalidNullStateException("TcpClient");
                TcpClient.EndConnect(result);

                if (CertificateValidationCallback != null)
                    stream = new SslStream(TcpClient.GetStream(), false, CertificateValidationCallback);
                else
                    stream = new SslStream(TcpClient.GetStream(), false);

                stream.BeginAuthenticateAsClient(HostName, null, SslProtocols.Tls12, false, OnAuthenticateAsClient, stream);
            }
            catch (SocketException sockEx)
            {
                if (stream != null)
                {
                    stream.Dispose();
                    stream = null;
                }

                int errorCode = sockEx.ErrorCode;
                string errorString = sockEx.Message;

                ConnectFailure?.Invoke(this, new SocketErrorEventArgs(errorCode, errorString));
            }
            catch (Exception e)
            {
                if (stream != null)
                {
                    stream.Dispose();
                    stream = null;
                }

                ConnectFailure?.Invoke(this, new SocketErrorEventArgs(0, e.Message));
            }
        }

        private void OnAuthenticateAsClient(IAsyncResult result)
        {
            SocketStream = null;

            try
            {
                // The stream comes from the async state set in OnConnected, because SocketStream
                // itself was cleared just above.
                SocketStream = result.AsyncState as SslStream;

                SocketStream?.EndAuthenticateAsClient(result);

                if (SocketStream?.IsAuthenticated ?? false)
                {
                    Closed = false;
                    Connected = true;
                    ConnectSuccess?.Invoke(this, new EventArgs());
                }
            }
            catch (AuthenticationException e)
            {
                ConnectFailure?.Invoke(this, new SocketErrorEventArgs(AuthenticationErrorCode, e.Message));
            }
            catch (Exception e)
            {
                if (SocketStream != null)
                {
                    SocketStream.Dispose();
                    SocketStream = null;
                }

                ConnectFailure?.Invoke(this, new SocketErrorEventArgs(0, e.Message));
            }
        }

        /// <summary>
        /// Keeps at most one read pending: a call while Receiving is set, or on a closed socket,
        /// returns at once. OnReceived clears the flag and calls this again after each chunk, so
        /// one call keeps reading until the stream ends or fails.
        /// </summary>
        public void AsyncReceive()
        {
            if (Closed || Receiving)
                return;

            Receiving = true;

            if (SocketStream == null)
                throw new InvalidNullStateException("SocketStream");

            try
            {
                SocketStream.BeginRead(Buffer, 0, Buffer.Length, OnReceived, SocketStream);
            }
            catch (Exception e)
            {
                ReceiveFailure?.Invoke(this, new SocketErrorEventArgs(0, e.Message));
            }
        }

        /// <summary>
        /// A read of 0 bytes means the peer ended the stream, so it is reported as ReceiveFailure
        /// and no further read is started. For example, a 300-byte read hands the callback a new
        /// 300-byte array and then starts the next read. After Close, the completion is dropped
        /// without any event.
        /// </summary>
        private void OnReceived(IAsyncResult ar)
        {
            Receiving = false;

            if (Closed)
                return;

            try
            {
                SslStream stream = (SslStream)ar.AsyncState;
                int readLength = stream.EndRead(ar);

                if (readLength > 0)
                {
                    if (this.ReceivedDataCallback != null)
                    {
                        byte[] bytes = new byte[readLength];
                        System.Array.Copy(Buffer, bytes, readLength);
                        this.ReceivedDataCallback(bytes);
                    }

                    AsyncReceive();
                }
                else
                    ReceiveFailure?.Invoke(this, new SocketErrorEventArgs(0, "The server has forcibly closed the connection."));
            }
            catch (IOException exio)
            {
                SocketException sockEx = exio.InnerException as SocketException;
                if (sockEx != null)
                    ReceiveFailure?.Invoke(this, new SocketErrorEventArgs(sockEx.NativeErrorCode, sockEx.Message));
                else
                    ReceiveFailure?.Invoke(this, new SocketErrorEventArgs(0, exio.Message));
            }
            catch (Exception e)
            {
                ReceiveFailure?.Invoke(this, new SocketErrorEventArgs(0, e.Message));
            }
        }

        /// <summary>
        /// Only one write may be pending, so callers must wait for sendCallback or SendFailure
        /// before the next call or this throws. The callback travels in the async state to OnSent.
        /// </summary>
        public void AsyncSend(byte[] bytes, SentDataCallback sendCallback)
        {
            if (SocketStream == null)
                throw new InvalidNullStateException("SocketStream");

            if (Sending)
                throw new InvalidOperationException("AsyncSend() may not be called while a send is still pending.");

            Sending = true;
            try
            {
                SocketStream.BeginWrite(bytes, 0, bytes.Length, OnSent, sendCallback);
            }
            catch
            {
                Sending = false;
                throw;
            }
        }

        /// <summary>
        /// Sending is cleared even when the socket is closed. After Close, neither the send
        /// callback nor SendFailure is raised for this write.
        /// </summary>
        private void OnSent(IAsyncResult result)
        {
            if (SocketStream == null)
                throw new InvalidNullStateException("SocketStream");

            Sending = false;

            if (Closed)
                return;

            try
            {
                this.SocketStream.EndWrite(result);

                SentDataCallback callback = result.AsyncState as SentDataCallback;
                if (callback != null)
                    callback();
            }
            catch (IOException ioex)
            {
                SocketException sockEx = ioex.InnerException as SocketException;
                if (sockEx != null)
                    SendFailure?.Invoke(this, new SocketErrorEventArgs(sockEx.NativeErrorCode, sockEx.Message));
                else
                    SendFailure?.Invoke(this, new SocketErrorEventArgs(0, ioex.Message));
            }
            catch (Exception e)
            {
                SendFailure?.Invoke(this, new SocketErrorEventArgs(0, e.Message));
            }
        }
    }
}
