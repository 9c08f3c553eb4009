/*
 * Keeps a client link to one server from a list. ConnectAsync picks a server and opens the main
 * socket. A successful socket connect sends a login message, and the login reply either finishes
 * the connection or, when a status socket is configured, opens and logs in a second socket using
 * the server socket id from the reply. Socket errors and failed connects go through timed one-shot
 * delays back into ConnectAsync, with attempt counters limiting retries. Outgoing messages are
 * sent one at a time: PendingReply tracks the one awaiting an answer, SendQueue holds the ones
 * behind it, and PendingSendQueue keeps them in order across a reconnect. OnReceivedMsg routes
 * every reply and releases the next queued send.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Net.Security;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Logging;
using Analytic.Engine;

namespace Analytic.Engine
{
    /// <summary>
    /// Shared state such as ConnectState, HasLoggedInSuccessfully and the timers is read and
    /// written from socket callbacks, timer ticks and public calls, with no lock except the
    /// semaphore around Send; the send queues are concurrent queues.
    /// </summary>
    public class ClientConnection : IClientConnection, IDisposable
    {
        #region Constructor

        public ClientConnection()
        {
            Initialize();
        }

        /// <summary>
        /// Calls Initialize directly instead of chaining to the parameterless constructor, so the
        /// ID is assigned exactly once here too.
        /// </summary>
        public ClientConnection(ConnectionSettings settings)
        {
            Initialize();
            this.ConnectionSettings = settings;
        }

        /// <summary>
        /// Chains to the parameterless constructor for the ID, then applies the logger factory,
        /// which only matters for sockets created later because none exist yet.
        /// </summary>
        public ClientConnection(ILoggerFactory loggerFactory)
            : this()
        {
            LoggerFactory = loggerFactory;
        }

        private void Initialize()
        {
            // Interlocked makes IDs unique across all instances even when they are built on
            // several threads; the first instance gets 1, so the -1 default never survives
            // construction.
            ID = Interlocked.Increment(ref IDCounter);
        }

        #endregion

        #region Structures

        /// <summary>
        /// Floor for every reconnect delay: a configured delay of 500 becomes 2000 milliseconds.
        /// </summary>
        private const int MinReconnectDelay = 2000; // milliseconds
        /// <summary>
        /// A message whose ResendCounter is 5 or more is not sent and raises a fatal error instead;
        /// a counter of 4 still goes out.
        /// </summary>
        private const int MaximumResends = 4;
        #endregion

        #region Properties

        /// <summary>
        /// Static, so one counter serves every instance.
        /// </summary>
        private static int IDCounter = 0;
        public int ID { get; set; } = -1;
        private ILoggerFactory _loggerFactory;

        /// <summary>
        /// Replaced on every connect attempt and set to null by CloseSockets, so code that uses it
        /// checks for null first.
        /// </summary>
        private MessagingSocket Socket { get; set; }

        /// <summary>
        /// Only created when the settings ask for a status socket, and only after the main socket
        /// has logged in.
        /// </summary>
        private MessagingSocket StatusSocket { get; set; }
        /// <summary>
        /// Holds copies of the configured servers; the Attempts counts used to choose servers live
        /// on these copies.
        /// </summary>
        private List<ServerAddress> ServerList { get; set; } = new List<ServerAddress>();

        private ServerAddress CurrentServer { get; set; }
        /// <summary>
        /// Null until a server has been chosen; after a failed choice it is null as well.
        /// </summary>
        public IPEndPoint Server => this.CurrentServer?.IPEndPoint;

        public ConnectionSettings ConnectionSettings
        {
            get => _settings;
            // A null value throws on value.ServerList before the list is rebuilt; the list is
            // cleared first, so a bad value leaves it empty.
            set
            {
                ServerList.Clear();
                foreach (ServerAddress server in value.ServerList)
                {
                    // New objects copy only the hostname and endpoint, so attempt counts start
                    // fresh and never write back into the caller's settings.
                    ServerAddress addr = new ServerAddress() { Hostname = server.Hostname, IPEndPoint = server.IPEndPoint };
                    ServerList.Add(addr);
                }
                _settings = (ConnectionSettings)value.Clone();
            }
        }
        private ConnectionSettings _settings = new ConnectionSettings();

        /// <summary>
        /// -1 means no id yet. The main login reply fills it and the status login sends it back.
        /// </summary>
        private int ServerSocketID { get; set; } = -1;

        /// <summary>
        /// Compared with &lt; and &gt;= elsewhere, so the numeric order of the ConnectState values
        /// matters to the status-socket logic.
        /// </summary>
        private ConnectState ConnectState { get; set; }

        /// <summary>
        /// Passed to QueueAndSend for normal messages and for releases from SendQueue. Send and
        /// status messages always pass true instead.
        /// </summary>
        private bool SendingEnabled { get; set; } = true;

        public bool IsActive { get; private set; }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// With a status socket, only StatusConnected counts, so a live main socket whose status
        /// socket is down reports false. Without a status socket, MainConnected is enough.
        /// </summary>
        public bool IsConnected => (_settings.CreateStatusSocket && ConnectState == ConnectState.StatusConnected) ||
            (!_settings.CreateStatusSocket && ConnectState == ConnectState.MainConnected);

        public bool HasTimedOut { get; set; }

        private Timer ReconnectTimer { get; set; }
        private Timer StatusReconnectTimer { get; set; }
        private Timer ConnectTimer { get; set; }

        /// <summary>
        /// Chooses between first-connect and reconnect behaviour: server choice, retry delays, and
        /// whether SendMsgAsync drops or holds messages while disconnected.
        /// </summary>
        private bool HasLoggedInSuccessfully { get; set; } = false;
        /// <summary>
        /// Cleared when the server rejects the main login, so the socket error that follows before
        /// any login does not start another attempt.
        /// </summary>
        private bool ContinueReconnect { get; set; } = true;
        /// <summary>
        /// True while only the status socket is being re-established, so its login result does not
        /// raise connect callbacks or events a second time.
        /// </summary>
        private bool IsStatusReconnectOnly { get; set; } = false;
        /// <summary>
        /// Counts reconnects only while messages wait to be resent; compared with
        /// MaxReconnectAttempts when the connection is busy.
        /// </summary>
        private int ReconnectAttempts { get; set; } = 0;
        private int StatusReconnectAttempts { get; set; } = 0;
        /// <summary>
        /// True while MsgReceived handlers run. Nested receives only enqueue, and SendMsgAsync
        /// queues new messages meanwhile.
        /// </summary>
        private bool IsHandlingMsg { get; set; }
        /// <summary>
        /// The last sent message still awaiting its reply. Replies clear it by matching ID, and a
        /// main socket error moves it to PendingSendQueue when resending is allowed.
        /// </summary>
        private Msg PendingReply { get; set; }

        /// <summary>
        /// Buffers received messages so a receive that happens during dispatch is delivered by the
        /// outer loop in arrival order.
        /// </summary>
        private Queue<Msg> ReceivedMsgQueue { get; set; } = new Queue<Msg>();
        /// <summary>
        /// Messages waiting for the reply to the one in flight; one is released for each message
        /// received while nothing awaits a reply.
        /// </summary>
        private ConcurrentQueue<Msg> SendQueue { get; set; } = new ConcurrentQueue<Msg>();

        // This type of queue is necessary to retain the correct message order
        private ConcurrentQueue<Msg> PendingSendQueue { get; set; } = new ConcurrentQueue<Msg>();
        /// <summary>
        /// Static with a count of one, so Send calls on every ClientConnection instance run one
        /// after another, not just calls on the same connection.
        /// </summary>
        private static readonly SemaphoreSlim SendWaitSemaphore = new SemaphoreSlim(1, 1);
        private Action<ConnectionResult> ConnectCallback { get; set; }
        /// <summary>
        /// Set only while Connect is awaiting. When present, the connect result completes this task
        /// instead of the callback and the Connected or Reconnected events.
        /// </summary>
        private TaskCompletionSource<ConnectionResult> ConnectTaskCompletionSource { get; set; }
        /// <summary>
        /// Set only while Send awaits a reply. OnReceivedMsg completes it when a message's
        /// ##replyid equals RequestMsg.ID.
        /// </summary>
        private TaskCompletionSource<Msg> ReplyTaskCompletionSource { get; set; }


        private Msg RequestMsg { get; set; }

        /// <summary>
        /// Idle means nothing is queued or awaiting a reply. It selects the idle or busy reconnect
        /// delay and, when busy, enables the MaxReconnectAttempts limit.
        /// </summary>
        public bool IsIdle => SendQueue.Count == 0 && PendingReply == null && PendingSendQueue.Count == 0;

        private ILogger<ClientConnection> Logger { get; set; }

        #endregion

        #region Public

        public ILoggerFactory LoggerFactory
        {
            // There is no getter. The factory is kept for sockets created later and also pushed to
            // the current main socket; an existing status socket keeps its old factory.
            set
            {
                this._loggerFactory = value;
                this.Logger = value?.CreateLogger<ClientConnection>();
                if (this.Socket != null) this.Socket.LoggerFactory = value;
            }
        }


        #endregion

        #region Events

        #region Connected and ConnectedEventHandler
        public event EventHandler Connected;


        #endregion

        #region MsgReceived and MsgReplayReceivedHandler

        public event MsgReceivedEventHandler MsgReceived;

        #endregion

        #region Disconnected and DisconnectedEventHandler

        public event DisconnectedEventHandler Disconnected;

        #endregion

        #region Reconnected and Reconnected

        public event ConnectionEventHandler Reconnected;

        #endregion

        #region FatalError and FatalError

        public event FatalErrorEventHandler FatalError;

        #endregion

        #region MsgProgressReceived and ProgressEventHandler

        public event MsgProgressReceivedEventHandler MsgProgressReceived;

        #endregion

        #region LoginEvent and LoginEvent

        public event LoginEventHandler LoginEvent;

        #endregion

        #endregion

        #region Methods

        #region Socket Creation & Retrieval

        /// <summary>
        /// Both sockets deliver messages to the same OnReceivedMsg, so login replies from either
        /// socket arrive at one dispatcher. Only the main socket feeds progress events, and its
        /// connect success starts the login.
        /// </summary>
        private void CreateMainSocket()
        {
            this.Socket = new MessagingSocket(OnReceivedMsg, OnSSLCertificateError)
            {
                LoggerFactory = this._loggerFactory
            };
            Socket.MsgProgressReceived += OnMsgProgressReceived;
            Socket.SocketError += OnMainSocketError;
            Socket.ConnectSuccess += HandleSocketConnectSuccess;
            Socket.ConnectFailure += HandleSocketConnectFailure;
        }

        /// <summary>
        /// The status socket routes connect failures to the same handler as its later errors, so
        /// both retry only the status socket.
        /// </summary>
        private void CreateStatusSocket()
        {
            this.StatusSocket = new MessagingSocket(OnReceivedMsg, OnSSLCertificateError)
            {
                LoggerFactory = this._loggerFactory
            };
            StatusSocket.SocketError += OnStatusSocketError;
            StatusSocket.ConnectSuccess += OnStatusConnectSuccess;
            StatusSocket.ConnectFailure += OnStatusSocketError;
        }
        #endregion Socket Creation & Retrieval

        #region Servers

        /// <summary>
        /// Before the first login, this returns the server with the fewest attempts that is still
        /// under ConnectAttemptsPerServer; ties keep the earlier entry because the comparison is
        /// strict. With a limit of 2 and attempts [1,0,1], the second server is chosen, and once
        /// every server reaches 2 it returns null. After a login, it takes the first server in list
        /// order under ReconnectAttemptsPerServer. If none is left, it resets every count and
        /// returns the first server, so this branch never returns null. An empty list throws.
        /// </summary>
        private ServerAddress GetNextServer()
        {
            if (ServerList.Count == 0)
            {
                Logger?.LogError("No servers to connect to");
                throw new MessagingException("There were no servers to connect to.");
            }
            if (!HasLoggedInSuccessfully)
            {
                ServerAddress retVal = null;
                // If we haven't logged in successfully, check our connect attempts
                foreach (var server in ServerList)
                {
                    if (server.Attempts < _settings.ConnectAttemptsPerServer) // less than attempts allowed
                    {
                        if (retVal == null || retVal.Attempts > server.Attempts) // if someone hasn't been set or is greater than
                        {
                            retVal = server;
                        }
                    }
                }
                // if retVal is null, then we have made all to connect attempts for that server
                return retVal;
            }

            // We have connected before, so use the reconnect attempts
            foreach (var server in ServerList)
            {
                if (server.Attempts < _settings.ReconnectAttemptsPerServer) // less than attempts allowed
                {
                    return server;
                }
            }

            ResetServerAttempts();

            return ServerList[0];
        }

        private void ResetServerAttempts()
        {
            foreach (var server in ServerList)
            {
                server.Attempts = 0;
            }
        }
        #endregion Servers

        #region Connection

        #region To Server
        /// <summary>
        /// Requires ConnectState to be NotConnected, which CloseSockets sets on every error path,
        /// so a timed reconnect can re-enter here. The connect result arrives later through
        /// HandleSocketConnectSuccess or HandleSocketConnectFailure.
        /// </summary>
        public void ConnectAsync(Action<ConnectionResult> connectCallback)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("ClientConnection");
            }
            // IsActive is set before the state check, so it is already true if the state check
            // below throws.
            IsActive = true;

            if (this.ConnectState != ConnectState.NotConnected)
            {
                throw new System.InvalidOperationException("ConnectAsync() may not be called again while a connection attempt is pending or there is an open connection.");
            }

            this.ConnectCallback = connectCallback;
            this.ContinueReconnect = true;

            // Discards sockets left from an earlier attempt, and their handlers with them, before
            // a new main socket is made.
            CloseSockets(); // Close any socket that might exist

            if (ServerList.Count == 0)
            {
                throw new MessagingException("The server list was not populated. If the problem persists, please contact Contoso to report this error.");
            }

            // Null means every server has used its first-connect attempts; that case is reported
            // in the else branch below.
            this.CurrentServer = GetNextServer();

            CreateMainSocket();

            if (Socket == null)
            {
                throw new InvalidNullStateException("Socket");
            }

            if (CurrentServer != null)
            {
                // Attempt connection
                Logger?.LogDebug("Connecting to {Address}:{Port} attempts={Attempts}", CurrentServer.IPAddress, CurrentServer.Port, CurrentServer.Attempts);
                // Counted before the connect starts, so an attempt that fails or times out already
                // counts against this server.
                CurrentServer.Attempts++;
                if (CurrentServer.IPEndPoint == null)
                {
                    throw new InvalidNullStateException("CurrentServer.IPEndPoint");
                }
                Socket.AsyncConnect(CurrentServer.Hostname, CurrentServer.IPEndPoint);
                LoginEvent?.Invoke(this, new LoginEventArgs(LoginEventType.BeginConnection));

                if (_settings.ConnectTimeout > 0)
                {
                    // A period of -1 makes the timer fire once, ConnectTimeout milliseconds after
                    // the attempt starts, unless StopConnectTimer disposes it first.
                    ConnectTimer = new Timer(OnConnectTimerTick, null, _settings.ConnectTimeout, -1);
                }
            }
            else
            {
                // No servers left
                // End connect - unable to perform connection
                Logger?.LogDebug("No servers left in ConnectAsync()");
                // Always reported as an initial connect, so a reconnect that runs out of servers
                // also goes to the callback and the Connected event.
                CallbackConnectionStatus(false, true, (int)ConnectionErrors.AllConnectionFailure, "A socket connection could not be established to any server.");
            }
        }

        /// <summary>
        /// Turns the callback flow into a task. The task completes only on success or a final
        /// failure; retries in between stay internal.
        /// </summary>
        public async Task<ConnectionResult> Connect()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("ClientConnection");
            }

            Logger?.LogDebug("ClientConnection.Connect() called");
            // Must be set before ConnectAsync so that CallbackConnectionStatus completes the task
            // instead of calling the null callback.
            this.ConnectTaskCompletionSource = new TaskCompletionSource<ConnectionResult>();

            ConnectAsync(null);
            var result = await this.ConnectTaskCompletionSource.Task;
            // Cleared after the first result, so later reconnect results raise Reconnected
            // instead.
            this.ConnectTaskCompletionSource = null;

            if (!result.IsSuccess)
            {
                Logger?.LogError("ClientConnection.ConnectAsync() failed {errorCode}-{message}", result.ErrorCode, result.ErrorMessage);
            }
            else
            {
                Logger?.LogDebug("ClientConnection.ConnectAsync() was successful");
            }

            return result;
        }

        /// <summary>
        /// A null ConnectTimer means a connect result already stopped the timer, so a late tick
        /// does nothing. Otherwise the timeout runs through the main socket error path and follows
        /// the same retry rules as a dropped socket.
        /// </summary>
        private void OnConnectTimerTick(object stateinfo)
        {
            bool isTimerRunning = ConnectTimer != null;
            StopConnectTimer();

            if (IsDisposed)
            {
                return;
            }

            if (isTimerRunning)
            {
                CloseSockets(); // stop the connection attempt
                                // notify that we have timed out on login
                SocketErrorEventArgs results = new SocketErrorEventArgs((int)ConnectionErrors.ConnectTimeout, "A timeout occurred while attempt to login.");
                OnMainSocketError(this, results);
            }
        }

        private void StopConnectTimer()
        {
            if (ConnectTimer != null)
            {
                ConnectTimer.Dispose();
                ConnectTimer = null;
            }
        }

        /// <summary>
        /// Single exit for every connect outcome. It stops the timeout, clears IsActive on failure,
        /// and resets server attempt counts so the next ConnectAsync starts with fresh counts.
        /// </summary>
        private void CallbackConnectionStatus(bool isSuccess, bool isInitialConnect, int errorCode = (int)ConnectionErrors.NoError, string errorMessage = "")
        {
            StopConnectTimer();
            if (!isSuccess)
            {
                IsActive = false;
            }
            ResetServerAttempts();
            ConnectionResult result = new ConnectionResult(this, CurrentServer, isSuccess, errorCode, errorMessage);
            if (ConnectTaskCompletionSource != null)
            {
                ConnectTaskCompletionSource.TrySetResult(result);
            }
            else
            {
                OnConnectCompletedHandler(isInitialConnect, result);
            }
        }

        /// <summary>
        /// For an initial connect, the callback runs first and then Connected is raised whatever
        /// the outcome, so only the result tells success from failure. A reconnect raises
        /// Reconnected for both success and failure.
        /// </summary>
        private void OnConnectCompletedHandler(bool isInitialConnect, ConnectionResult results)
        {
            if (IsDisposed)
            {
                return;
            }
            if (isInitialConnect)
            {
                ConnectCallback?.Invoke(results);
                Connected?.Invoke(this, new EventArgs());
            }
            else
            {
                // Falls back to "missing server" and port 0 when no server has been chosen.
                Reconnected?.Invoke(this, new ConnectionEventArgs(Server?.Address.ToString() ?? "missing server", Server?.Port ?? 0));
            }
        }

        #endregion

        #region Login

        /// <summary>
        /// Certificate errors are fatal and never retried. Other failures wait and retry while
        /// GetNextServer still has a server, using InitialReconnectDelay before the first login and
        /// the idle or busy delay afterwards. With no server left, the failure is reported as
        /// final.
        /// </summary>
        private void HandleSocketConnectFailure(object sender, SocketErrorEventArgs e)
        {
            StopConnectTimer();

            if (IsDisposed)
            {
                return;
            }

            ConnectState = ConnectState.NotConnected;

            if (e.ErrorCode == (int)ConnectionErrors.CertificateError)
            {
                string message = e.ErrorMessage;
                message += " Please contact Contoso to report this error.";
                HandleFatalError(new FatalErrorEventArgs(this, message));
            }
            else if (GetNextServer() != null)
            {
                Logger?.LogDebug("Connection failed. Waiting to reconnect...");
                if (!HasLoggedInSuccessfully)
                {
                    // Wait some time between reconnects
                    BeginReconnectDelay(_settings.InitialReconnectDelay);
                }
                else
                {
                    // After a prior login, GetNextServer never returns null, and the call above
                    // may already have reset all attempt counts.
                    BeginReconnectDelay(IsIdle ? _settings.IdleReconnectDelay : _settings.BusyReconnectDelay);
                }
            }
            else
            {
                Logger?.LogDebug("Connection failed. No servers left!");
                // No more servers to connect to!
                CallbackConnectionStatus(false, !HasLoggedInSuccessfully, e.ErrorCode, e.ErrorMessage);
            }
        }

        /// <summary>
        /// A connected socket is not yet usable: the state becomes LoginPending and the login reply
        /// decides the rest.
        /// </summary>
        private void HandleSocketConnectSuccess(object sender, EventArgs e)
        {
            StopConnectTimer();

            if (IsDisposed)
            {
                return;
            }
            if (Socket == null)
            {
                throw new InvalidNullStateException("Socket");
            }

            Logger?.LogDebug("Connected!");
            // Set before sending so ConnectState tells a connected main socket from a completed
            // login.
            ConnectState = ConnectState.LoginPending;

            // Attempt logon message
            SendLoginMessage();
            LoginEvent?.Invoke(this, new LoginEventArgs(LoginEventType.LoginSent));


            // Receiving starts after the login is queued; the reply then reaches OnReceivedMsg,
            // which routes it to HandleLoginMessage.
            Socket.StartReceiving();

        }

        /// <summary>
        /// Goes through SendMsgAsync. The ##loginrequest key exempts it from the status socket
        /// check and keeps it from becoming PendingReply, so it is never resent. ##isreconnect is
        /// always "0".
        /// </summary>
        private void SendLoginMessage()
        {
            Msg msg = new Msg();
            MsgDataMap map = msg.MessageData;
            map.PutItem("##loginrequest", new MsgDataScalar("1"));
            map.PutItem("##loginstring", new MsgDataScalar(_settings.LoginString));
            map.PutItem("##isreconnect", new MsgDataScalar("0"));

            // SendAsync... if main connection, we're in ConnectPending, else we're in StatusConnectPending
            SendMsgAsync(msg);
        }

        /// <summary>
        /// Success needs ##loginsuccess to be present and true; a missing key counts as a failed
        /// login.
        /// </summary>
        private void HandleLoginMessage(Msg msg)
        {
            if (IsDisposed)
            {
                StopConnectTimer();
                return;
            }
            if (msg.MessageData.ContainsKey("##loginsuccess") && msg.MessageData.GetBoolean("##loginsuccess", false) == true)
            {
                // login successful
                LoginEvent?.Invoke(this, new LoginEventArgs(LoginEventType.MainSocketLoggedIn));

                if (!_settings.CreateStatusSocket)
                {
                    Logger?.LogDebug("No StatusSocket needed, so socket successfully connected");
                    StopConnectTimer();
                    ConnectState = ConnectState.MainConnected;
                    // Read before the flag is set, so the first successful login reports an
                    // initial connect and later ones report a reconnect.
                    bool wasInitialConnect = !this.HasLoggedInSuccessfully;
                    HasLoggedInSuccessfully = true;

                    ReconnectAttempts = 0;
                    ResetServerAttempts();

                    CallbackConnectionStatus(true, wasInitialConnect);

                    // Held messages go out only after the completion callback has run.
                    SendPendingMsgs();
                }
                else
                {
                    // the connection will not be complete until the StatusSocket authenticates
                    Logger?.LogDebug("Main Socket logged in. Now create status socket.");
                    // The id is needed by the status login; a reply without one throws instead of
                    // opening the status socket.
                    this.ServerSocketID = msg.MessageData.GetValue("##serversocketid", -1);
                    if (this.ServerSocketID == -1)
                    {
                        Logger?.LogError("Invalid server socket ID");
                        throw new MessagingException("The server did not return a valid server socket ID.");
                    }
                    ConnectStatusSocket();
                }
            }
            else
            {
                StopConnectTimer();
                Logger?.LogDebug("MainSocket login failed!");

                // login not successful
                ContinueReconnect = false;
                string errorMsg = msg.MessageData.GetValue("##error", "Server login failed for the main socket.");
                CallbackConnectionStatus(false, !HasLoggedInSuccessfully, (int)ConnectionErrors.LoginFailed, errorMsg);
            }
        }

        /// <summary>
        /// Idempotent. IsDisposed is set before Close, so callbacks and timer ticks that arrive
        /// during or after Close return early.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            Close();
            Logger?.LogInformation("Connection {id} disposed", ID);
        }

        /// <summary>
        /// Timers are disposed before the sockets so no tick starts a new attempt while the sockets
        /// close. Clearing HasLoggedInSuccessfully makes the next ConnectAsync a first connect
        /// again. The message queues are left as they are.
        /// </summary>
        public void Close()
        {
            IsActive = false;

            if (ReconnectTimer != null)
            {
                ReconnectTimer.Dispose();
                ReconnectTimer = null;
            }

            if (StatusReconnectTimer != null)
            {
                StatusReconnectTimer.Dispose();
                StatusReconnectTimer = null;
            }

            StopConnectTimer();

            CloseSockets();

            HasLoggedInSuccessfully = false;

            ConnectState = ConnectState.NotConnected;
        }

        /// <summary>
        /// Fields are cleared before Dispose is called, so the rest of the class sees no socket
        /// even if disposal throws. Such exceptions are logged and swallowed.
        /// </summary>
        private void CloseSockets()
        {
            ConnectState = ConnectState.NotConnected;
            MessagingSocket tempMainSocket = this.Socket;
            MessagingSocket tempStatusSocket = this.StatusSocket;
            this.Socket = null;
            this.StatusSocket = null;
            try
            {
                // get these guys to kill themselves.
                tempMainSocket?.Dispose();
                tempStatusSocket?.Dispose();
            }
            catch (Exception e)
            {
                Logger?.LogDebug(e, "Exception disposing sockets");
            }
        }

        /// <summary>
        /// Always builds a new status socket to the same CurrentServer as the main socket; any
        /// previous status socket is disposed first.
        /// </summary>
        private void ConnectStatusSocket()
        {
            StatusSocket?.Dispose();
            CreateStatusSocket();
            if (StatusSocket == null)
            {
                throw new InvalidNullStateException("StatusSocket");
            }
            if (CurrentServer == null)
            {
                throw new InvalidNullStateException("CurrentServer");
            }
            if (CurrentServer.IPEndPoint == null)
            {
                throw new InvalidNullStateException("CurrentServer.IPEndPoint");
            }
            StatusSocket.AsyncConnect(CurrentServer.Hostname, CurrentServer.IPEndPoint);

            // Set after the connect is started; the status error and retry logic test for at least
            // this state.
            ConnectState = ConnectState.StatusConnectPending;
        }

        private void OnStatusConnectSuccess(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            if (StatusSocket == null)
            {
                throw new InvalidNullStateException("StatusSocket");
            }

            Logger?.LogDebug("StatusSocket connected");

            // The status login is queued before receiving starts; its reply is routed to
            // HandleStatusLoginMessage.
            SendStatusLoginMessage();

            StatusSocket.StartReceiving();
        }

        private void SendStatusLoginMessage()
        {
            Msg msg = new Msg();
            msg.MessageData.PutValue("##statusloginrequest", true);
            msg.MessageData.PutValue("##loginstring", _settings.LoginString);
            msg.MessageData.PutValue("##isreconnect", false);
            // Carries the id taken from the main login reply.
            msg.MessageData.PutValue("##serversocketid", ServerSocketID);

            SendStatusMsgAsync(msg);
        }

        /// <summary>
        /// On success, the connection counts as complete, and the callback runs unless only the
        /// status socket was being restored. Held messages are sent either way. On failure, only a
        /// full connect reports the error. IsStatusReconnectOnly is cleared whatever the result.
        /// </summary>
        private void HandleStatusLoginMessage(Msg msg)
        {
            StopConnectTimer();

            if (IsDisposed)
            {
                return;
            }

            if (msg.MessageData.ContainsKey("##loginsuccess") && msg.MessageData.GetBoolean("##loginsuccess", false) == true)
            {
                Logger?.LogDebug("StatusSocket logged in. Connection successfully completed.");

                ConnectState = ConnectState.StatusConnected;
                bool wasInitialConnect = !this.HasLoggedInSuccessfully;
                HasLoggedInSuccessfully = true;

                ReconnectAttempts = 0;
                StatusReconnectAttempts = 0;
                ResetServerAttempts();

                if (!IsStatusReconnectOnly)
                {
                    CallbackConnectionStatus(true, wasInitialConnect);
                }

                SendPendingMsgs();
            }
            else
            {
                Logger?.LogDebug("StatusSocket login failed!");
                string errorMsg = msg.MessageData.GetValue("##error", "Connection login failed for the transaction socket.");
                if (!IsStatusReconnectOnly)
                {
                    CallbackConnectionStatus(false, !HasLoggedInSuccessfully, (int)ConnectionErrors.LoginFailed, errorMsg);
                }
            }
            IsStatusReconnectOnly = false;
        }

        #endregion

        #region Send and Receive

        #region Async Send

        /// <summary>
        /// Decides whether a message is dropped, held, queued or sent. It counts as connected when
        /// the main socket is connected and, for non-login messages with a status socket
        /// configured, the status socket is too.
        /// </summary>
        public virtual void SendMsgAsync(Msg msg)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("ClientConnection");
            }

            bool isLoginMsg = msg.MessageData.ContainsKey("##loginrequest");
            bool isConnected = true;
            if (Socket == null || !Socket.Connected)
            {
                isConnected = false;
            }
            else if (!isLoginMsg && _settings.CreateStatusSocket)
            {
                if (StatusSocket == null || !StatusSocket.Connected)
                {
                    isConnected = false;
                }
            }

            // Before any login, messages sent while disconnected are only logged and discarded,
            // without an exception.
            if (!isConnected && !HasLoggedInSuccessfully)
            {
                Logger?.LogError("Unable to send message because the connection has not been established.");
                return;
            }

            if (!isConnected && HasLoggedInSuccessfully)
            {
                // After a login, they wait in order for SendPendingMsgs once the next login
                // completes.
                PendingSendQueue.Enqueue(msg);
                Logger?.LogDebug("Connetion not connected and this is a reconnect, putting message on the pending send queue");
                return;
            }


            // && binds tighter than ||, so this reads (ResendMsgOnReconnect && PendingReply !=
            // null) || IsHandlingMsg || SendQueue.Count > 0. With ResendMsgOnReconnect off and an
            // empty queue, a message is sent at once even while another awaits its reply, and it
            // replaces PendingReply.
            if (_settings.ResendMsgOnReconnect && PendingReply != null || (this.IsHandlingMsg || this.SendQueue.Count > 0))
            {
                // must wait for reply before sending another message
                this.SendQueue.Enqueue(msg);
                Logger?.LogDebug($"Connection is pending reply. Queueing msg {msg}");
                return;
            }

            // pending reply... 
            LogPendingReply(msg);

            if (msg.ResendCounter > MaximumResends)
            {
                // fatal error and close the socket
                HandleFatalError(
                    new FatalErrorEventArgs(this,
                        "There was an unexpected error completing the transaction.\nPlease contact Contoso to report this error."));
                return;
            }
            if (Socket == null)
            {
                throw new InvalidNullStateException("Socket");
            }
            Socket.QueueAndSend(msg, SendingEnabled);
        }

        /// <summary>
        /// Unlike SendMsgAsync, this never queues: a missing or disconnected status socket throws,
        /// and SendingEnabled is ignored.
        /// </summary>
        public void SendStatusMsgAsync(Msg msg)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("ClientConnection");
            }

            if (this.StatusSocket == null || !this.StatusSocket.Connected)
            {
                throw new MessagingException("Unable to send status message because the connection is disconnected.");
            }
            StatusSocket.QueueAndSend(msg, true);
        }

        #endregion Async Send

        #region (inherited) SendAndWaitForReply

        /// <summary>
        /// Request-reply over the main socket. The static semaphore allows one call at a time
        /// across all instances, and the loop polls IsConnected every second while the connection
        /// is active.
        /// The message goes straight to the socket, skipping SendQueue and SendingEnabled.
        /// OnReceivedMsg completes the task when a reply carries this message's ID; a main socket
        /// error that does not resend the message, or a fatal error, fails it.
        /// </summary>
        public virtual async Task<Msg> Send(Msg msg)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("ClientConnection");
            }
            Logger?.LogTrace($"SendAndWaitForReply() called (Msg {msg})");

            await SendWaitSemaphore.WaitAsync();
            Logger?.LogTrace($"SendAndWaitForReply() lock acquired (Msg {msg})");

            try
            {
                while (!IsConnected)
                {
                    await Task.Delay(1000); // try again in a second
                    if (!IsActive)
                    {
                        throw new MessagingException("Unable to send message because the connection is closed.");
                    }
                    Logger?.LogDebug($"Connection is not connected. Waiting to poll. (Msg {msg}");
                }

                this.RequestMsg = msg;
                LogPendingReply(msg);
                // Created after RequestMsg is set, so OnReceivedMsg's match needs both fields to
                // be present.
                this.ReplyTaskCompletionSource = new TaskCompletionSource<Msg>();
                if (this.Socket == null)
                {
                    throw new InvalidNullStateException("Socket");
                }
                this.Socket.QueueAndSend(msg, true); // queuereceived will let us know that a reply was received
                Msg retVal = await this.ReplyTaskCompletionSource.Task;
                this.ReplyTaskCompletionSource = null;

                if (retVal == null)
                {
                    throw new InvalidNullStateException("replyMsg");
                }

                return retVal;
            }
            finally
            {
                // Released in finally so a throw here does not block every later Send.
                SendWaitSemaphore.Release();
            }
        }

        /// <summary>
        /// Login messages are never recorded, so a socket error during login never queues them for
        /// resending.
        /// </summary>
        private void LogPendingReply(Msg msg)
        {
            // Ignore login msgs as pending replies... they should never be resent
            if (!msg.MessageData.ContainsKey("##loginrequest") &&
                !msg.MessageData.ContainsKey("##statusloginrequest"))
            {
                PendingReply = msg;
            }
        }

        #endregion

        #region Send Queue Handling

        /// <summary>
        /// Each message passes through SendMsgAsync's rules again. With ResendMsgOnReconnect on and
        /// A, B, C held, A is sent, and B and C move to SendQueue to be released one per received
        /// message.
        /// </summary>
        private void SendPendingMsgs()
        {
            // Send any messages that were in the pending queue
            while (PendingSendQueue.TryDequeue(out Msg pendingMsg))
            {
                this.SendMsgAsync(pendingMsg);
            }
        }
        #endregion Connect Pending Queue Handling
        #endregion Send and Receive

        #region Event Firing

        /// <summary>
        /// Progress from the main socket is forwarded unless the connection is disposed.
        /// </summary>
        private void OnMsgProgressReceived(object sender, MsgProgressReceivedEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            OnMsgProgressHandler(e);
        }

        private void OnMsgProgressHandler(MsgProgressReceivedEventArgs e)
        {
            MsgProgressReceived?.Invoke(this, e);
        }

        /// <summary>
        /// Every standard message passes through the same steps in order: login reply, status login
        /// reply, a reply awaited by Send, a reply that clears PendingReply, event dispatch, then
        /// release of one queued send. Login replies and Send replies return early and never reach
        /// MsgReceived.
        /// </summary>
        private void OnReceivedMsg(AbstractMsg abstractMsg)
        {
            if (IsDisposed)
            {
                return;
            }

            if (Socket == null)
            {
                throw new InvalidNullStateException("Socket");
            }

            // Only standard messages are handled; every other type is dropped here.
            if (abstractMsg.Type != MsgType.Standard)
            {
                return;
            }

            Msg msg = (Msg)abstractMsg;
            Logger?.LogDebug($"Connection received msg {msg})");

            if (msg.MessageData.ContainsKey("##loginreply"))
            {
                HandleLoginMessage(msg);
                return;
            }

            if (msg.MessageData.ContainsKey("##statusloginreply"))
            {
                HandleStatusLoginMessage(msg);
                return;
            }

            // The ID is compared only while Send is waiting. A match clears PendingReply and
            // RequestMsg before completing the task, so the awaiting code sees a clean state.
            if (ReplyTaskCompletionSource != null && msg.MessageData.ContainsKey("##replyid") && RequestMsg != null && msg.MessageData.GetInt32("##replyid", 0) == RequestMsg.ID)
            {
                PendingReply = null;
                RequestMsg = null;
                ReplyTaskCompletionSource.TrySetResult(msg);
                return;
            }

            if (msg.MessageData.ContainsKey("##replyid"))
            {
                int replyID = msg.MessageData.GetInt32("##replyid", 0);
                Logger?.LogDebug("Received reply to {ReplyID} ({Size} bytes)", replyID, msg.GetEncodeLength());
                // A reply to the message in flight frees the way for the next queued send below.
                if (PendingReply != null && replyID == PendingReply.ID)
                {
                    PendingReply = null;
                }
            }

            // With no MsgReceived subscriber, messages stay queued and are delivered together with
            // the first message that arrives after a handler is attached.
            this.ReceivedMsgQueue.Enqueue(msg);
            if (!IsHandlingMsg && MsgReceived != null)
            {
                // A nested call made while handlers run only enqueues, and this loop delivers that
                // message before it exits.
                IsHandlingMsg = true;
                try
                {
                    while (ReceivedMsgQueue.Count > 0)
                    {
                        msg = this.ReceivedMsgQueue.Dequeue();
                        OnReceivedMsgHandler(msg);
                    }
                }
                finally
                {
                    IsHandlingMsg = false;
                }
            }

            // Releases at most one queued message per received message, and only while connected
            // and with nothing awaiting a reply.
            if (IsConnected && PendingReply == null && SendQueue.TryDequeue(out Msg queuedMsg))
            {
                LogPendingReply(queuedMsg);
                Socket.QueueAndSend(queuedMsg, SendingEnabled);
            }

        }

        private void OnReceivedMsgHandler(Msg msg)
        {
            MsgReceived?.Invoke(this, new MsgReceivedEventArgs(this, msg));
        }

        #endregion netMsg Event Firing

        #region Socket Event Handlers

        /// <summary>
        /// Returning true accepts the certificate. Everything is accepted when
        /// IgnoreCertificateErrors is set or there are no policy errors. Otherwise the chain status
        /// texts are gathered, but only for chain errors, so a name mismatch alone gives an empty
        /// list. The failure is reported as an initial connect, and false rejects the certificate.
        /// </summary>
        private bool OnSSLCertificateError(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (this.ConnectionSettings.IgnoreCertificateErrors)
            {
                return true;
            }

            List<string> msgs = new List<string>();
            if (sslPolicyErrors != SslPolicyErrors.None)
            {
                Logger?.LogDebug($"IgnoreCertificateErrorsCallback: {sslPolicyErrors}");
                if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
                {
                    foreach (var status in chain.ChainStatus)
                    {
                        msgs.Add(status.StatusInformation);
                    }
                }

            }
            else
            {
                return true;
            }
            CallbackConnectionStatus(false, true, (int)ConnectionErrors.CertificateError, "There was an unexpected certificate validation error: " + String.Join(", ", msgs));
            return false;
        }

        #region Generic Socket Error Handler

        /// <summary>
        /// Any main socket failure closes both sockets. The message awaiting a reply is kept for
        /// resending only when reconnect is enabled and the message allows it; otherwise it is
        /// dropped, and a Send awaiting it fails. Before any login the attempt is retried unless the
        /// login was rejected, and no Disconnected event is raised.
        /// </summary>
        private void OnMainSocketError(object sender, SocketErrorEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            Logger?.LogDebug("OnMainSocketError()");

            if (ConnectTimer != null)
            {
                ConnectTimer.Dispose();
                ConnectTimer = null;
            }

            // A main socket failure replaces any status-only retry, so the next status login
            // result is reported normally.
            IsStatusReconnectOnly = false;

            CloseSockets();

            // queue the pending reply for resending if it can be resent
            if (PendingReply != null)
            {
                if (_settings.EnableReconnect && PendingReply.CanResend)
                {
                    PendingSendQueue.Enqueue(PendingReply);
                }
                PendingReply = null;
            }


            if (!HasLoggedInSuccessfully)
            {
                if (ContinueReconnect) // avoid condition where login failed
                {
                    BeginReconnectDelay(_settings.InitialReconnectDelay);
                }
            }
            else
            {

                bool reconnecting;

                // With reconnect enabled, queued messages follow the earlier pending reply into
                // PendingSendQueue. For in-flight A with B and C queued, the order becomes A, B,
                // C.
                if (_settings.EnableReconnect)
                {
                    // Put send queue messages in the pending queue, since we will be reconnecting
                    while (SendQueue.TryDequeue(out Msg queuedMsg))
                    {
                        PendingSendQueue.Enqueue(queuedMsg);
                    }

                    // Wait before begin reconnect
                    BeginReconnectDelay();
                    reconnecting = true;
                }
                else
                {
                    reconnecting = false;
                }

                // Call Disconnected last, since handler may call EndSession followed by BeginSession, which could override the EnableLogin false
                DisconnectedEventArgs deArgs = new DisconnectedEventArgs(this, reconnecting, e.ErrorCode, e.ErrorMessage);
                Disconnected?.Invoke(this, deArgs);
            }

            // A reply that Send awaits no longer comes unless its message is resent. Failed last,
            // since the awaiting code continues here.
            if (RequestMsg != null && !PendingSendQueue.Contains(RequestMsg))
            {
                ReplyTaskCompletionSource?.TrySetException(new MessagingException(e.ErrorMessage));
            }
        }
        #endregion
        #region Status Socket Error Handler
        /// <summary>
        /// Only the status socket is rebuilt, and only while the main socket is still connected and
        /// had reached the status stage. Before the first login, it gives up when
        /// StatusReconnectAttempts exceeds ConnectAttemptsPerServer: with a limit of 3, the error
        /// after the fourth retry reports failure.
        /// </summary>
        private void OnStatusSocketError(object sender, SocketErrorEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            Logger?.LogDebug("OnStatusSocketError()");

            // A failed main socket means the whole connection is down, not just the status side.
            if (Socket != null && !Socket.Connected)
            {
                ConnectState = ConnectState.NotConnected;
            }

            // Dispose of the failed socket
            StatusSocket?.Dispose();
            StatusSocket = null;

            if (Socket != null && Socket.Connected && ConnectState >= ConnectState.StatusConnectPending)
            {
                ConnectState = ConnectState.MainConnected; // so IsConnected is false
                IsStatusReconnectOnly = true; //so that we don't invoke Connect Complete when we close the sockets

                // try existing server.
                if (!HasLoggedInSuccessfully && StatusReconnectAttempts > _settings.ConnectAttemptsPerServer)
                {
                    CallbackConnectionStatus(false, true, (int)ConnectionErrors.NoError, "The status socket could not establish a connection.");
                }
                else
                {
                    BeginStatusReconnectDelay(!HasLoggedInSuccessfully ? _settings.InitialReconnectDelay : _settings.IdleReconnectDelay);
                }

            }
        }


        /// <summary>
        /// Retries only while the main socket is up and the state is at least StatusConnectPending.
        /// The delay has a floor of MinReconnectDelay. The MaxReconnectAttempts limit applies only
        /// while messages are pending; idle connections retry without limit.
        /// </summary>
        private void BeginStatusReconnectDelay(int delay)
        {
            if (Socket?.Connected != true || ConnectState < ConnectState.StatusConnectPending)
            {
                return;
            }

            // Ensure minimum reconnect delay
            if (delay < MinReconnectDelay)
            {
                delay = MinReconnectDelay;
            }

            if (!IsIdle && _settings.MaxReconnectAttempts > 0 && StatusReconnectAttempts > _settings.MaxReconnectAttempts)
            {
                // Give up trying to reconnect 
                HandleFatalError(
                    new FatalErrorEventArgs(this, "The internet connection has been lost."));
                return;
            }

            // Wait delay, then run OnStatusTimerTick()
            StatusReconnectTimer = new Timer(OnStatusTimerTick, null, delay, 0); // Disable subsequent timer ticks

        }

        /// <summary>
        /// The timer is disposed before retrying so Close or a main reconnect does not find a stale
        /// timer. A tick whose timer was already cleared throws.
        /// </summary>
        private void OnStatusTimerTick(object stateinfo)
        {
            if (IsDisposed)
            {
                return;
            }

            if (StatusReconnectTimer == null)
            {
                throw new InvalidNullStateException("StatusReconnectTimer");
            }

            StatusReconnectTimer.Dispose();
            StatusReconnectTimer = null;

            AttemptStatusReconnect();

        }

        /// <summary>
        /// The main socket is checked again because it may have dropped while the delay ran.
        /// </summary>
        private void AttemptStatusReconnect()
        {
            if (Socket == null)
            {
                return;
            }

            // Make sure MainSocket is still connected
            if (!Socket.Connected || ConnectState < ConnectState.StatusConnectPending)
            {
                return;
            }

            Logger?.LogDebug("Attempting status reconnect");

            StatusReconnectAttempts++;
            ConnectStatusSocket();

        }
        #endregion Status Socket Error Handler

        #region Reconnect Handling
        /// <summary>
        /// Waits IdleReconnectDelay when nothing is pending and BusyReconnectDelay otherwise.
        /// </summary>
        private void BeginReconnectDelay()
        {
            BeginReconnectDelay(IsIdle ? _settings.IdleReconnectDelay : _settings.BusyReconnectDelay);
        }

        /// <summary>
        /// Delays below 2000 are raised to 2000. With MaxReconnectAttempts at 3 and messages
        /// pending, the attempt after ReconnectAttempts reaches 4 raises a fatal error instead of
        /// waiting.
        /// </summary>
        private void BeginReconnectDelay(int delay)
        {
            // Ensure minimum reconnect delay
            if (delay < MinReconnectDelay)
            {
                delay = MinReconnectDelay;
            }

            if (!IsIdle && _settings.MaxReconnectAttempts > 0 && ReconnectAttempts > _settings.MaxReconnectAttempts)
            {
                // Give up trying to reconnect 
                HandleFatalError(
                    new FatalErrorEventArgs(this,
                        "Maximum number of reconnect attempts has been reached"));
                return;
            }

            // A full reconnect rebuilds both sockets, so any pending status-only retry is
            // cancelled.
            if (StatusReconnectTimer != null)
            {
                StatusReconnectTimer.Dispose();
                StatusReconnectTimer = null;
            }

            // Wait delay, then run OnTimerTick()
            ReconnectTimer = new Timer(OnTimerTick, null, delay, 0); // Disable subsequent timer ticks
        }

        /// <summary>
        /// The one-shot timer is disposed before reconnecting so the next BeginReconnectDelay can
        /// create a new one.
        /// </summary>
        private void OnTimerTick(object stateinfo)
        {
            if (IsDisposed)
            {
                return;
            }

            if (ReconnectTimer != null)
            {
                ReconnectTimer.Dispose();
                ReconnectTimer = null;
            }

            AttemptReconnect();
        }

        /// <summary>
        /// Reuses the original callback, so a connection started through Connect retries with a
        /// null callback and reports later results through events.
        /// </summary>
        private void AttemptReconnect()
        {
            // Attempt reconnect again

            Logger?.LogDebug("Attempting reconnect");

            if (PendingReply != null || PendingSendQueue.Count > 0)
            {
                ReconnectAttempts++; // only increment reconnect attempts when we have pending messages to resend
            }
            ConnectAsync(this.ConnectCallback);
        }
        #endregion Reconnect
        /// <summary>
        /// Clears IsActive, raises FatalError and then fails a reply that Send awaits; sockets,
        /// timers and queues are left as they are.
        /// </summary>
        private void HandleFatalError(FatalErrorEventArgs e)
        {
            Logger?.LogError("FATAL ERROR in ClientConnection: {msg}", e.ErrorMessage);
            IsActive = false;
            FatalError?.Invoke(this, e);
            ReplyTaskCompletionSource?.TrySetException(new MessagingException(e.ErrorMessage));
        }

        #endregion

        #endregion
        #endregion Methods

        #region Session Level
        #region Enable / Disable Sending / Will Disable
        /// <summary>
        /// Turning sending on asks the main socket to send what it has queued. The setting also
        /// applies to later SendMsgAsync calls and queued releases, but not to Send or status
        /// messages.
        /// </summary>
        public void EnableSending(bool enable)
        {
            SendingEnabled = enable;
            if (enable && Socket != null)
            {
                Socket.SendQueuedMsg();
            }
        }

        #endregion Enable / Disable Sending / Will Disable



        #endregion Session Level
    }
}
