/*
 * Stands in for a client connection in tests. Each Send records the outgoing message in
 * SentMessages and answers with the next message from RepliesToSend, so a test queues replies in
 * the order it expects sends and afterwards inspects what was sent. Connect returns an already
 * completed result, and most other members do nothing or throw.
 */
namespace Analytic.Engine
{
    using Analytic.Engine;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading.Tasks;

    public class TestingClientConnection : IClientConnection
    {
        public ConnectionSettings ConnectionSettings { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public bool IsConnected => throw new NotImplementedException();

        public bool IsIdle => throw new NotImplementedException();

        public bool IsActive => throw new NotImplementedException();

        /// <summary>
        /// Plain settable flags, so a test can set them directly.
        /// </summary>
        public bool HasTimedOut { get; set; }

        public IPEndPoint Server => throw new NotImplementedException();

        public ILoggerFactory LoggerFactory { set => throw new NotImplementedException(); }

        public bool IsDisposed { get; set; }

        public event EventHandler Connected;
        public event DisconnectedEventHandler Disconnected;
        public event FatalErrorEventHandler FatalError;
        public event LoginEventHandler LoginEvent;
        public event MsgProgressReceivedEventHandler MsgProgressReceived;
        public event MsgReceivedEventHandler MsgReceived;
        public event ConnectionEventHandler Reconnected;

        public void Close()
        {
        }

        public Task<ConnectionResult> Connect()
        {
            return Task.FromResult(new ConnectionResult(new ClientConnection(), new ServerAddress(), true));
        }

        public void ConnectAsync(Action<ConnectionResult> connectCallback)
        {
        }

        public void EnableSending(bool enable)
        {
        }

        /// <summary>
        /// The reply is taken when Send is called, not when the task is awaited; if RepliesToSend
        /// is empty, Dequeue throws InvalidOperationException synchronously, after the message has
        /// already been recorded.
        /// </summary>
        public Task<Msg> Send(Msg msg)
        {
            SentMessages.Add(msg);
            return Task.FromResult(RepliesToSend.Dequeue());
        }

        /// <summary>
        /// The timeout is ignored, so this overload shares the same reply queue and sent list as
        /// the other Send.
        /// </summary>
        public Task<Msg> Send(Msg msg, int timeout)
        {
            SentMessages.Add(msg);
            return Task.FromResult(RepliesToSend.Dequeue());
        }

        public void SendMsgAsync(Msg msg)
        {
            throw new NotImplementedException();
        }

        public void SendStatusMsgAsync(Msg msg)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both collections can be replaced by a test; SentMessages keeps every message in send
        /// order, duplicates included.
        /// </summary>
        public List<Msg> SentMessages { get; set; } = new List<Msg>();
        public Queue<Msg> RepliesToSend { get; set; } = new Queue<Msg>();

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
