/*
 * Wraps an IPv4 TCP socket in a callback style: AsyncConnect, AsyncSend and AsyncReceive start
 * Begin operations, and their completions raise success or failure events. A pending flag for each
 * operation makes overlapping connects and sends throw, and turns extra receive calls into no-ops.
 * Each completed receive copies its bytes out of one shared buffer, passes them to
 * ReceivedDataCallback and starts the next receive. One AsyncReceive call therefore keeps reading
 * until a failure or close. Once the socket is closed or disposed, completions return without
 * raising anything.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace Analytic.Engine {
    /// <summary>
    /// A simple wrapper around a TcpSocket.
    /// </summary>
    internal class SimpleSocket : Socket, ISocket {

        #region Private Fields

        /// <summary>
        /// Held from AsyncSend until its send completes; it is cleared after it runs or when the
        /// send fails, so each callback runs at most once.
        /// </summary>
        private SentDataCallback? _socketSendCallback;

        /// <summary>
        /// True while a receive is outstanding; AsyncReceive returns early while it is set.
        /// </summary>
        private bool _isReceiving;
        /// <summary>
        /// True from AsyncConnect until OnConnect finishes, on success or failure.
        /// </summary>
        private bool _isConnecting;
        /// <summary>
        /// True from AsyncSend until OnSent finishes, on success or failure.
        /// </summary>
        private bool _isSending;
        /// <summary>
        /// Set by Dispose and Close; every completion handler checks it first and returns without
        /// raising events.
        /// </summary>
        private bool _isClosed;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the Socket successfully connects to the endpoint.
        /// </summary>
        public event EventHandler? ConnectSuccess;

        /// <summary>
        /// Raised when the Socket fails to connect to the endpoint.
        /// </summary>
        public event SocketErrorEventHandler? ConnectFailure;

        /// <summary>
        /// Raised when the Socket fails to send data.
        /// </summary>
        public event SocketErrorEventHandler? SendFailure;

        /// <summary>
        /// Raised when the Socket fails to receive data.
        /// <remarks>
        /// ReceivedDataCallback is set to null when this happens because of a socket error.
        /// </remarks>
        /// </summary>
        public event SocketErrorEventHandler? ReceiveFailure;

        #endregion

        #region Public Properties

        /// <summary>
        ///  Gets a value indicating whether the Socket is closed.
        /// </summary>
        public bool Closed => _isClosed;

        /// <summary>
        /// Gets or sets the ReceivedDataCallback to fire when data is received from the socket.
        /// </summary>
        public ReceivedDataCallback? ReceivedDataCallback { get; set; }

        #endregion

        #region Private Fields

        /// <summary>
        /// The size of the receive buffer.
        /// </summary>
        const int MAX_RECEIVE_BUFFER_SIZE = 10000;
        /// <summary>
        /// Reused by every receive; OnReceived copies data out before the next receive can
        /// overwrite it.
        /// </summary>
        private byte[] _receiveBuffer = new byte[MAX_RECEIVE_BUFFER_SIZE];

        #endregion

        /// <summary>
        /// Initializes an instance of a TCP socket.
        /// </summary>
        public SimpleSocket() : base(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) {
        }

        /// <summary>
        /// Connect the socket to a specified endpoint.
        /// </summary>
        /// <param name="hostname">The remote hostname.</param>
        /// <param name="endpoint">The remote endpoint.</param>
        public void AsyncConnect(string hostname, IPEndPoint endpoint) {
            // A second connect while one is pending throws instead of starting.
            if (_isConnecting)
                throw new InvalidOperationException("AsyncConnect() may not be called while a send is still pending.");

            _isConnecting = true;
            BeginConnect(endpoint.Address, endpoint.Port, OnConnect, this);
        }

        private void OnConnect(IAsyncResult ar) {
            if (_isClosed)
                return;

            try {
                // EndConnect rethrows a connect error as SocketException, which the catch turns
                // into ConnectFailure.
                EndConnect(ar);
                _isConnecting = false;
                Trace.WriteLine("ConnectSuccess");
                ConnectSuccess?.Invoke(this, new EventArgs());
            } catch (SocketException e) {
                Trace.WriteLine("ConnectFailure");
                _isConnecting = false;
                ConnectFailure?.Invoke(this, new SocketErrorEventArgs(e.ErrorCode, e.Message));
            }
        }

        /// <summary>
        /// Close the socket and release its resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The flag is set before base disposal, so a completion arriving later returns at its
            // first check.
            _isClosed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Try to send a byte array over the socket.
        /// </summary>
        /// <param name="bytes">The bytes to send over the socket.</param>
        /// <param name="sendCallback">The callback to fire when the data has been sent.</param>
        public void AsyncSend(byte[] bytes, SentDataCallback sendCallback) {
            if (_isClosed)
                return;

            // Only one send may be in flight; a second call throws rather than queueing.
            if (_isSending)
                throw new InvalidOperationException("AsyncSend() may not be called while a send is still pending.");

            _isSending = true;
            _socketSendCallback = sendCallback;
            // Sends the whole array, starting at offset zero.
            BeginSend(bytes, 0, bytes.Length, SocketFlags.None, OnSent, this);
        }

        public void OnSent(IAsyncResult ar) {
            if (_isClosed)
                return;

            try {
                // EndSend throws SocketException for a failed send, which routes to SendFailure.
                EndSend(ar);
                _isSending = false;
                var sendCallback = _socketSendCallback;
                _socketSendCallback = null;
                if (sendCallback != null) {
                    sendCallback();
                }
            } catch (SocketException e) {
                _isSending = false;
                _socketSendCallback = null;

                if (SendFailure != null)
                    SendFailure(this, new SocketErrorEventArgs(e.ErrorCode, e.Message));
            }
        }

        /// <summary>
        /// Try to receive data from the socket.
        /// </summary>
        public void AsyncReceive() {
            if (_isClosed)
                return;
            // Repeat calls while a receive is pending do nothing, so callers may call this freely.
            if (_isReceiving)
                return;

            _isReceiving = true;
            BeginReceive(_receiveBuffer, 0, MAX_RECEIVE_BUFFER_SIZE, SocketFlags.None, OnReceived, this);
        }

        public void OnReceived(IAsyncResult ar) {
            if (_isClosed)
                return;

            try {
                int numBytesReceived = EndReceive(ar);

                // Zero bytes means the peer closed its side; this is reported as ReceiveFailure
                // with code 20000, and the method returns without starting another receive.
                if (numBytesReceived == 0) {
                    if (ReceiveFailure != null)
                        ReceiveFailure(this, new SocketErrorEventArgs(20000, "The peer has shutdown the connection."));
                    return;
                }

                _isReceiving = false;

                if (numBytesReceived > 0) {
                    // For example, if 512 bytes arrive, a new 512-byte array gets them, so the
                    // callback never sees buffer contents past the count.
                    var bytes = new byte[numBytesReceived];
                    Array.Copy(_receiveBuffer, bytes, numBytesReceived);
                    ReceivedDataCallback?.Invoke(bytes);
                }

                // Re-arms the receive; _isReceiving was cleared above, so this call is not
                // skipped.
                AsyncReceive();
            } catch (SocketException e) {
                _isReceiving = false;

                if (ReceiveFailure != null)
                    ReceiveFailure(this, new SocketErrorEventArgs(e.ErrorCode, e.Message));

                // With the callback dropped, data from any later receive is not delivered until a
                // new callback is set.
                ReceivedDataCallback = null;
            }
        }

        public void Close() {
            // When not connected, skips the shutdown but still marks and closes the socket.
            // _isClosed is set before base.Close, so completions that the close triggers return
            // without raising events.
            if (Connected)
                Shutdown(SocketShutdown.Both);
            _isClosed = true;
            base.Close();
        }

        /// <summary>
        /// Gets a value indicating whether the Socket is still connected.
        /// </summary>
        bool ISocket.Connected => Connected;
    }
}
