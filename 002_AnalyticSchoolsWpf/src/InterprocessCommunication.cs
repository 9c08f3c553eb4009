/*
 * Exchanges one-line text messages between processes over named pipes, with one pipe per direction
 * named "{sender}->{receiver}" from AppID values. SetApp must run before RegisterSenderTo or
 * RegisterReceiverFrom. Each of those stores a wrapper under the peer's AppID and starts a
 * background worker. The sender side hosts the pipe server and the receiver side connects as a
 * client, so the names match once the peer registers the opposite role. Send only puts a
 * serialized message into the sender wrapper's single slot. The sender loop collects it every 250
 * ms, and the receiver loop deserializes each nonempty line and raises Received on the UI
 * dispatcher. Both loops wait for a new connection after the other end disconnects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Pipes;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.ComponentModel;

namespace Analytic.Schools.Wpf
{
    public class InterprocessCommunication : IInterprocessCommunication
    {
        /// <summary>
        /// Shared between Send on the caller's thread and SenderTask on a worker. MessageToSend is
        /// read and written under ThreadLock.
        /// </summary>
        private class ServerNamedPipeWrapper
        {
            public string ID { get; set; } = Guid.NewGuid().ToString();
            public BackgroundWorker BackgroundWorker { get; set; } = null!;
            public string MessageToSend { get; set; } = "";
            public NamedPipeServerStream ServerStream { get; set; } = null!;
            public StreamWriter Writer { get; set; } = null!;
            public object ThreadLock { get; set; } = new object();
        }

        private class ClientNamedPipeWrapper
        {
            public string ID { get; set; } = Guid.NewGuid().ToString();
            public BackgroundWorker BackgroundWorker { get; set; } = null!;
            public string MessageToSend { get; set; } = "";
            public NamedPipeClientStream ClientStream { get; set; } = null!;
            public StreamReader Reader { get; set; } = null!;
            public object ThreadLock { get; set; } = new object();
        }

        /// <summary>
        /// The own id, which forms one side of every pipe name.
        /// </summary>
        private AppID App { get; set; }

        public event InterprocessCommunicationEventHandler? Received;

        /// <summary>
        /// These are guarded by AppPipesLock, because workers look up their wrapper while other
        /// registrations may be writing.
        /// </summary>
        private Dictionary<AppID, ServerNamedPipeWrapper> ServerAppPipes { get; set; } = new Dictionary<AppID, ServerNamedPipeWrapper>();
        private Dictionary<AppID, ClientNamedPipeWrapper> ClientAppPipes { get; set; } = new Dictionary<AppID, ClientNamedPipeWrapper>();
        private object AppPipesLock { get; set; } = new object();

        public InterprocessCommunication()
        {
        }

        public void SetApp(AppID app)
        {
            this.App = app;
        }

        public void RegisterSenderTo(AppID app)
        {
            if (this.App == AppID.Null)
            {
                throw new InvalidOperationException("The InterprocessCommunication.App field must be set");
            }

            // listen for connections
            var wrapper = new ServerNamedPipeWrapper();

            lock(AppPipesLock)
            {
                // Registering the same peer again replaces the stored wrapper.
                this.ServerAppPipes[app] = wrapper;
            }

            wrapper.BackgroundWorker = new BackgroundWorker();
            wrapper.BackgroundWorker.DoWork += SenderTask;
            wrapper.BackgroundWorker.RunWorkerAsync(app);
        }

        public void RegisterReceiverFrom(AppID app)
        {
            if (this.App == AppID.Null)
            {
                throw new InvalidOperationException("The InterprocessCommunication.App field must be set");
            }

            var wrapper = new ClientNamedPipeWrapper();

            lock(AppPipesLock)
            {
                this.ClientAppPipes[app] = wrapper;
            }

            wrapper.BackgroundWorker = new BackgroundWorker();
            wrapper.BackgroundWorker.DoWork += ReceiverTask;
            wrapper.BackgroundWorker.RunWorkerAsync(app);
        }

        private async void ReceiverTask(object? sender, DoWorkEventArgs e)
        {
            if (e.Argument == null)
            {
                return;
            }

            var app = (AppID)e.Argument;

            ClientNamedPipeWrapper wrapper;
            lock(this.AppPipesLock)
            {
                wrapper = this.ClientAppPipes[app];
            }

            while(true)
            {
                // "{peer}->{self}" equals the name the peer's SenderTask builds as "{its
                // App}->{target}".
                wrapper.ClientStream = new NamedPipeClientStream($"{app}->{this.App}");
                // Without a timeout, this waits until the peer's server pipe exists.
                await wrapper.ClientStream.ConnectAsync();

                wrapper.Reader = new StreamReader(wrapper.ClientStream);

                while(true)
                {
                    // ReadLine returns null when the pipe closes. The loop then exits, disposes
                    // the reader and stream, and reconnects.
                    var message = wrapper.Reader.ReadLine();
                    if (message == null)
                    {
                        break;
                    }

                    // Empty lines are the sender's idle writes and carry no message.
                    if (message.Length > 0)
                    {
                        var m = new InterprocessMessage();
                        m.Deserialize(message);

                        // Invoke blocks this reader until the handlers finish on the UI thread, so
                        // messages are handled in arrival order.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            this.Received?.Invoke(this, new InterprocessCommunicationEventArgs
                            {
                                App = app,
                                MessageType = m.Type,
                                Data = m.Data
                            });
                        });
                    }
                }

                wrapper.Reader.Dispose();
                wrapper.ClientStream.Dispose();
            }

        }

        private async void SenderTask(object? sender, DoWorkEventArgs e)
        {
            if (e.Argument == null)
            {
                return;
            }

            var app = (AppID)e.Argument;

            ServerNamedPipeWrapper wrapper;
            lock(this.AppPipesLock)
            {
                wrapper = this.ServerAppPipes[app];
            }

            try
            {
                while (true)
                {
                    // A fresh server instance is created for each connection after a disconnect.
                    var nextServerStream = new NamedPipeServerStream($"{this.App}->{app}");
                    await nextServerStream.WaitForConnectionAsync();

                    wrapper.ServerStream = nextServerStream;
                    wrapper.Writer = new StreamWriter(wrapper.ServerStream) { AutoFlush = true };

                    while (true)
                    {
                        try
                        {
                            // This polling sends at most one message per 250 ms. A Send made while
                            // another message is pending replaces it: Send A then Send B within
                            // one tick writes only B.
                            System.Threading.Thread.Sleep(250);

                            string msg;
                            lock(wrapper.ThreadLock)
                            {
                                msg = wrapper.MessageToSend;
                            }

                            if (msg == null || msg == "")
                            {
                                // The idle write lets a vanished client surface as an IOException,
                                // which is how a disconnect is noticed.
                                wrapper.Writer.WriteLine("");
                            }
                            else
                            {
                                wrapper.Writer.WriteLine(msg);
                            }

                            // The slot is cleared only if it is unchanged, so a message stored by
                            // Send during the write is kept for the next tick.
                            lock(wrapper.ThreadLock)
                            {
                                if (wrapper.MessageToSend == msg)
                                {
                                    wrapper.MessageToSend = "";
                                }
                            }
                        }
                        catch (IOException)
                        {
                            // If an IOException occurs while the pipe still reports a connection,
                            // the loop keeps the message and tries again on the next tick.
                            if (!wrapper.ServerStream.IsConnected)
                            {
                                Trace.WriteLine("disc");
                                wrapper.ServerStream.Disconnect();
                                wrapper.ServerStream.Dispose();
                                wrapper.MessageToSend = "";
                                break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// If no sender is registered for the app, the call returns without storing the message.
        /// </summary>
        private void Send(AppID app, string message)
        {
            ServerNamedPipeWrapper? wrapper = null;
            lock(this.AppPipesLock)
            {
                if (this.ServerAppPipes.TryGetValue(app, out wrapper) == false)
                {
                    return;
                }
            }

            if (wrapper == null)
            {
                return;
            }

            lock(wrapper.ThreadLock)
            {
                wrapper.MessageToSend = message;
            }
        }

        public void Send(AppID app, InterprocessMessageType messageType, string data)
        {
            var msg = new InterprocessMessage
            {
                Type = messageType,
                Data = data
            };

            Send(app, msg.Serialize());
        }
    }

    public class InterprocessCommunicationEventArgs : EventArgs
    {
        public AppID App { get; set; }
        public InterprocessMessageType MessageType { get; set; }

        public string Data { get; set; } = "";
    }
}
