/*
 * Declares the contract for a client connection and the delegates its events use. A caller sets
 * ConnectionSettings and starts the connection either by awaiting Connect or by passing a callback
 * to ConnectAsync. It then sends messages, either through Send, which returns a Task yielding a
 * Msg, or through SendMsgAsync and SendStatusMsgAsync, which return nothing. Progress, received
 * messages, logins, reconnects, disconnects and fatal errors arrive through the events, and Close
 * or Dispose ends the connection.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Analytic.Engine
{
    public delegate void FatalErrorEventHandler(object sender, FatalErrorEventArgs e);

    public delegate void LoginEventHandler(object sender, LoginEventArgs e);

    public delegate void MsgReceivedEventHandler(object sender, MsgReceivedEventArgs e);

    public delegate void MsgProgressReceivedEventHandler(object sender, MsgProgressReceivedEventArgs e);

    public delegate void ConnectionEventHandler(object sender, ConnectionEventArgs e);

    public interface IClientConnection : IDisposable
    {
        ConnectionSettings ConnectionSettings { get; set; }

        bool IsActive { get; }
        bool IsConnected { get; }
        bool IsDisposed { get; }
        bool IsIdle { get; }

        IPEndPoint Server { get; }

        /// <summary>
        /// Write-only: a factory can be supplied through this interface but not read back.
        /// </summary>
        ILoggerFactory LoggerFactory { set; }

        bool HasTimedOut { get; set; }

        event EventHandler Connected;
        event DisconnectedEventHandler Disconnected;
        event FatalErrorEventHandler FatalError;
        event LoginEventHandler LoginEvent;
        event MsgProgressReceivedEventHandler MsgProgressReceived;
        event MsgReceivedEventHandler MsgReceived;
        event ConnectionEventHandler Reconnected;

        void Close();
        Task<ConnectionResult> Connect();
        void ConnectAsync(Action<ConnectionResult> connectCallback);
        void EnableSending(bool enable);
        Task<Msg> Send(Msg msg);
        void SendMsgAsync(Msg msg);
        void SendStatusMsgAsync(Msg msg);
    }
}
