/*
 * Declares an asynchronous socket whose connect, send and receive are started by calls and report
 * back later. Incoming bytes go to ReceivedDataCallback, and a finished send goes to the
 * SentDataCallback passed to AsyncSend. Connect success fires an EventHandler event, while
 * connect, send and receive failures fire SocketErrorEventHandler events.
 */
using System;

namespace Analytic.Engine
{
    public delegate void ReceivedDataCallback(byte[] bytesReceived);
    public delegate void SentDataCallback();

    public interface ISocket
    {
        ReceivedDataCallback ReceivedDataCallback { get; set; }

        bool Connected { get; }
        bool Closed { get; }

        event EventHandler ConnectSuccess;
        event SocketErrorEventHandler ConnectFailure;
        event SocketErrorEventHandler SendFailure;
        event SocketErrorEventHandler ReceiveFailure;

        void AsyncConnect(string hostname, System.Net.IPEndPoint endpoint);
        void AsyncSend(byte[] bytes, SentDataCallback sendCallback);
        void AsyncReceive();
        void Close();
    }
}
