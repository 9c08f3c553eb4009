/*
 * Serves one accepted client connection and requires a login handshake before any message reaches
 * the application. Messages from the MessagingSocket arrive in OnReceivedMsg. Until login, a
 * standard message is handled as either a main login or a status login request and checked with
 * AuthenticationCallback. The reply echoes the request ID, and on failure the connection closes.
 * After login, standard messages go out through MsgReceived. A status login raises StatusLoggedIn
 * with the main socket ID the client names, so a handler can attach this socket to the main
 * connection through SetStatusSocket. Close and socket errors share a teardown that raises
 * Disconnected once.
 */
using System;

using System.Net;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Analytic.Engine
{

    /// <summary>
    /// Represents a connection to a client on a listening server.
    /// </summary>
    public class ServerConnection : IDisposable
    {
        #region Public
        /// <summary>
        /// Raised when a message is receved on the connection.
        /// </summary>
        public event MsgReceivedEventHandler MsgReceived;

        /// <summary>
        /// Raised when the connection has successfully connected to the client and logged in.
        /// </summary>
        public event EventHandler Connected;

        /// <summary>
        /// Raised when the secondary connection has successfully connected to the client and logged in.
        /// </summary>
        public event StatusLoggedInEventHandler StatusLoggedIn;

        /// <summary>
        /// Raised when the connection has been closed.
        /// </summary>
        public event EventHandler Disconnected;

        /// <summary>
        /// Gets the remote endpoint (IP/Port) to the client for this connection.
        /// </summary>
        public IPEndPoint RemoteEndPoint { get; set; }

        /// <summary>
        /// Gets the ServerConnection ID (same as the ID of the MessagingSocket attached to this connection).
        /// </summary>
        public int SocketID { get { return MainSocket?.SocketID ?? 0; } }

        /// <summary>
        /// Reports whether the client has logged in on this connection.
        /// </summary>
        public bool IsLoggedIn { get; set; }

        /// <summary>
        /// Gets whether the sercond "status" socket is available for use.
        /// </summary>
        public bool HasStatusSocket { get { return StatusSocket != null && StatusSocket.Connected; } }

        /// <summary>
        /// Gets the login string passed into this connection by the client during the login handshake.
        /// </summary>
        public string LoginString { get; set; } = "";
        #endregion

        #region Internal
        /// <summary>
        /// Owned here and disposed by CloseSockets. It is set to null on close, which makes
        /// SocketID read 0 and SendMsg throw.
        /// </summary>
        private MessagingSocket MainSocket { get; set; }
        /// <summary>
        /// Borrowed from another connection through SetStatusSocket, which keeps its own reference
        /// to the same socket.
        /// </summary>
        private MessagingSocket StatusSocket { get; set; }
        private bool IsClosed { get; set; }
        /// <summary>
        /// Kept apart from IsClosed because OnSocketError raises Disconnected before calling Close.
        /// This flag turns the second attempt inside Close into a no-op, so handlers see
        /// Disconnected once.
        /// </summary>
        private bool DisconnectEventSent { get; set; }
        /// <summary>
        /// Called with the client's login string. It returns whether to accept and gives back an
        /// error text for the failure reply.
        /// </summary>
        private AuthenticationCallback AuthenticationCallback { get; set; } 

        /// <summary>
        /// The error handler attached here is removed again in CloseSockets before the socket is
        /// disposed.
        /// </summary>
        internal ServerConnection(SecureSocket socket, AuthenticationCallback authenticationCallback)
        {
            AuthenticationCallback = authenticationCallback;
            MainSocket = new MessagingSocket(socket, OnReceivedMsg);
            MainSocket.SocketError += OnSocketError;
        }

        /// <summary>
        /// Starts receiving traffic or messages on this connection.
        /// </summary>
        public void StartReceiving()
        {
            if (MainSocket == null)
                throw new Exception("The socket has been closed");

            MainSocket.StartReceiving();
        }

        /// <summary>
        /// Disposes this ServerConnection object.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void Close()
        {
            // IsClosed is set first, so Dispose, a repeated Close, or a close after a failed login
            // all run the teardown only once.
            if (IsClosed)
                return;

            IsClosed = true;

            CloseSockets();
            RaiseDisconnectEvent();
        }

        private void CloseSockets()
        {
            if (MainSocket != null)
            {
                MainSocket.SocketError -= OnSocketError;
                MainSocket.Dispose();
                MainSocket = null;
            }

            if (StatusSocket != null)
            {
                StatusSocket.Dispose();
                StatusSocket = null;
            }
        }

        /// <summary>
        /// Disconnected is raised before the sockets are torn down, and Close then finds it already
        /// sent.
        /// </summary>
        private void OnSocketError(object sender, SocketErrorEventArgs e)
        {
            RaiseDisconnectEvent();
            Close();
        }

        private void RaiseDisconnectEvent()
        {
            if (DisconnectEventSent)
                return;
            DisconnectEventSent = true;

            Disconnected?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Messages of other types are dropped here. Before login, the key ##statusloginrequest
        /// selects the status handshake, and anything else is treated as a main login. A status
        /// connection never sets IsLoggedIn, so later standard messages on it go through the login
        /// handlers again.
        /// </summary>
        private void OnReceivedMsg(AbstractMsg abstractMsg)
        {
            if (abstractMsg.Type != MsgType.Standard)
                return;

            Msg msg = (Msg)abstractMsg;

            if (IsLoggedIn == false)
            {
                if(msg.MessageData.ContainsKey("##statusloginrequest"))
                    HandleStatusLoginMsg(msg);
                else
                    HandleLoginMsg(msg);
            }
            else
                MsgReceived?.Invoke(this, new MsgReceivedEventArgs(msg));
        }

        /// <summary>
        /// A message without ##loginrequest gets a failure reply, and then the connection closes.
        /// The reply is queued by SendMsg before Close disposes the socket. Every reply echoes the
        /// request ID in ##replyid so the client can match it.
        /// </summary>
        private void HandleLoginMsg(Msg msg)
        {
            Msg replyMsg = new Msg();
            if (msg.MessageData.ContainsKey("##loginrequest") == false)
            {
                replyMsg.MessageData.PutValue("##loginreply", true);
                replyMsg.MessageData.PutValue("##loginsuccess", false);
                replyMsg.MessageData.PutValue("##error", "Unexpected error 15934: Connection login handshake failed");
                replyMsg.MessageData.PutValue("##replyid", msg.ID);
                SendMsg(replyMsg);
                Close();
                return;
            }

            LoginString = msg.MessageData.GetString("##loginstring", "");
            bool loginSuccess = false;
            string error;
            // With no callback set, login always fails with a fixed error text.
            if (AuthenticationCallback != null)
                loginSuccess = AuthenticationCallback(LoginString, out error);
            else
                error = "No user authenticator set on the server.";

            if (loginSuccess == false)
            {
                replyMsg.MessageData.PutValue("##loginreply", true);
                replyMsg.MessageData.PutValue("##loginsuccess", false);
                replyMsg.MessageData.PutValue("##replyid", msg.ID);
                replyMsg.MessageData.PutValue("##error", error);
                SendMsg(replyMsg);
                Close();
                return;
            }

            // IsLoggedIn is set before the reply and the Connected event, so later messages are
            // forwarded through MsgReceived. The reply carries SocketID, for example 7, which the
            // client sends back as ##serversocketid in its status login request to name this
            // connection.
            IsLoggedIn = true;
            replyMsg.MessageData.PutValue("##loginreply", true);
            replyMsg.MessageData.PutValue("##loginsuccess", true);
            replyMsg.MessageData.PutValue("##serversocketid", SocketID);
            replyMsg.MessageData.PutValue("##replyid", msg.ID);
            SendMsg(replyMsg);
            Connected?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Checks the same callback as the main login but does not require ##loginrequest. The main
        /// socket ID from the client, or 0 if absent, is passed on in StatusLoggedIn so a handler
        /// can find that main connection and call SetStatusSocket on it.
        /// </summary>
        private void HandleStatusLoginMsg(Msg msg)
        {
            Msg replyMsg = new Msg();
            LoginString = msg.MessageData.GetString("##loginstring", "");
            int mainSocketId = msg.MessageData.GetInt32("##serversocketid", 0);

            bool loginSuccess = false;
            string error;
            if (AuthenticationCallback != null)
                loginSuccess = AuthenticationCallback(LoginString, out error);
            else
                error = "No user authenticator set on the server.";

            if (loginSuccess == false)
            {
                replyMsg.MessageData.PutValue("##statusloginreply", true);
                replyMsg.MessageData.PutValue("##loginsuccess", false);
                replyMsg.MessageData.PutValue("##replyid", msg.ID);
                replyMsg.MessageData.PutValue("##error", error);
                SendMsg(replyMsg);
                Close();
                return;
            }

            replyMsg.MessageData.PutValue("##statusloginreply", true);
            replyMsg.MessageData.PutValue("##loginsuccess", true);
            replyMsg.MessageData.PutValue("##replyid", msg.ID);
            SendMsg(replyMsg);

            StatusLoggedIn?.Invoke(this, new StatusLoggedInEventArgs(mainSocketId));
        }

        /// <summary>
        /// Sets the Status socket.
        /// </summary>
        public void SetStatusSocket(ServerConnection connection)
        {
            // Takes the other connection's main socket rather than the connection itself, and null
            // clears it. Closing either connection disposes this shared socket.
            StatusSocket = connection?.MainSocket;
        }

        /// <summary>
        /// Sends a message on this connection.
        /// </summary>
        /// <param name="msg">Message to send.</param>
        public void SendMsg(Msg msg)
        {
            // Throws once Close has set the main socket to null, including right after a failed
            // login.
            if (MainSocket == null)
                throw new Exception("The socket has been closed");

            MainSocket.QueueAndSend(msg, true);
        }

        /// <summary>
        /// Sends a Status Message on this connection.
        /// </summary>
        /// <param name="msg">Message to send.</param>
        public void SendStatusMsg(Msg msg)
        {
            // Throws until SetStatusSocket has supplied a socket, and again after Close.
            if (StatusSocket == null)
                throw new Exception("The status socket has been closed");

            StatusSocket.QueueAndSend(msg, true);
        }
        #endregion
    }
}
