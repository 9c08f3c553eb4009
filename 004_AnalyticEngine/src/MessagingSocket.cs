using System;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Collections.Generic;
using System.IO;
using Microsoft.Extensions.Logging;

namespace Analytic.Engine
{
	/// <summary>
	/// MessagingSocket transmits <c>AbstractMsg</c> objects, which are higher-
	/// level abstractions of information over a TCP socket.
	/// </summary>
	/// <remarks>
	/// This layer of abstraction makes it easier to deterministically determine
	/// and dispatch related requests and responses.
	///
	/// All serialziation and further protocol negotiation at this layer will 
	/// occur within this class. 
	///
	/// The format of the socket stream is the following:
	/// {message-length (32-bits)}{message-type (32-bits)}{n-bytes (n = message-length)}
	///
	/// i.e.
	///  - The first 32-bits in the socket will indicate the length of the message header
	///    and body in bytes.
	///  - The second 32-bits indicates the message type, together with a flag
	///    marking compressed messages.
	///  - The last n-bytes are where the message object undergoes serialization.
	///	 - Each message is responsible for serializing it's own information.
	///</remarks>
	///
	internal class MessagingSocket : IDisposable
	{
		public const int WrapperLength = 8; /* 32 bit length + 32 bit type */

		public const int EncryptionFlag = 7 << 5;
		public const int ZipFlag = 0x10;
		public const int MsgTypeMask = 0xf;
		public const int MsgEncryptionMask = 7 << 5;

		/// <summary>
		/// Message progress is send at every 100k
		/// </summary>
		private const int MsgProgressReceiveBlockSize = 100000;

		public event MsgProgressReceivedEventHandler MsgProgressReceived;
		public event SocketErrorEventHandler SocketError;
		public event EventHandler ConnectSuccess;
		public event SocketErrorEventHandler ConnectFailure;


		/// <summary>
		/// Gets/sets a unique identifier for the lifetime of this class.  This id is
		/// monatomically increasing from 1.
		/// </summary>
		public int SocketID { get; set; }

		/// <summary>
		/// Gets/sets a flag indicating that the object has been disposed.
		/// </summary>
		public bool IsDisposed { get; set; }


		private ISocket _socket;

		/// <summary>
		/// Used to generate unique Id numbers
		/// </summary>
		private static int SocketIDCounter = 1;
		private static readonly object SyncSocketIDCounter = new object();
		/// <summary>
		/// Thread locking object
		/// </summary>
		private object SyncSend { get; set; } = new object();
		/// <summary>
		/// Thread locking object
		/// </summary>
		private object SyncReceive { get; set; } = new object();
		/// <summary>
		/// Thread locking object
		/// </summary>
		private object SyncSocket { get; set; } = new object();
		/// <summary>
		/// Prepares messages to be encoded and sent
		/// </summary>
		private Queue<AbstractMsg> SendQueue { get; } = new Queue<AbstractMsg>();
		/// <summary>
		/// Indicates sending is in progress
		/// </summary>
		private bool IsSending { get; set; }
		/// <summary>
		/// Message which is currently being sent to the client
		/// </summary>
		private AbstractMsg SendingMsg { get; set; }
		/// <summary>
		/// How many bytes of the wrapper have been received
		/// </summary>
		private int WrapperBytesRead { get; set; }
		/// <summary>
		/// Contains the first part of the socket message, which has an encoded
		/// message length and message type
		/// </summary>
		private byte[] WrapperBuffer { get; set; } = new byte[WrapperLength];
		/// <summary>
		/// Total length that was read
		/// </summary>
		private int MsgLength { get; set; }
		/// <summary>
		/// Total type of message that was read
		/// </summary>
		private int MsgType { get; set; }
		/// <summary>
		/// Message object which is created as soon as the wrapper is received
		/// </summary>
		private AbstractMsg ReceivingMsg { get; set; }
		/// <summary>
		/// Keeps track of the sequence of events during receiving
		/// </summary>
		private ReceivingState ReceiveState { get; set; }
		/// <summary>
		/// Number of bytes received for the message header
		/// </summary>
		private int HeaderBytesRead { get; set; }
		/// <summary>
		/// Buffered message header
		/// </summary>
		private byte[] HeaderBuffer { get; set; }
		/// <summary>
		/// Number of bytes received for data portion of the wrapper
		/// </summary>
		private int DataBytesRead { get; set; }
		/// <summary>
		/// Contains the second part of the wrapper until all bytes are received, and
		/// then deserializes the message. It grows with the bytes that arrive.
		/// </summary>
		private MemoryStream DataBuffer { get; set; }
		/// <summary>
		/// Number of bytes since the last notification
		/// </summary>
		private int LastDataReceiveNotification { get; set; }
		/// <summary>
		/// Function to call when a message is received
		/// </summary>
		private ReceivedMsgDelegate ReceivedMsgCallback { get; set; }

		private ILogger<MessagingSocket> Logger { get; set; }
		public ILoggerFactory LoggerFactory
		{
			set
			{
				Logger = (value != null) ? value.CreateLogger<MessagingSocket>() : null;
			}
		}


		/// <summary>
		/// Current socket object
		/// </summary>
		private ISocket Socket
		{
			get
			{
				lock (SyncSocket)
				{
					return _socket;
				}
			}
			set
			{
				lock (SyncSocket)
				{
					if (_socket != null)
					{
						_socket.ReceivedDataCallback = null;
						_socket.SendFailure -= OnSocketError;
						_socket.ReceiveFailure -= OnSocketError;
						_socket.ConnectSuccess -= OnConnectSuccess;
						_socket.ConnectFailure -= OnConnectFailure;
					}

					_socket = value;

					if (_socket != null)
					{
						_socket.ReceivedDataCallback = OnReceivedData;
						_socket.SendFailure += OnSocketError;
						_socket.ReceiveFailure += OnSocketError;
						_socket.ConnectSuccess += OnConnectSuccess;
						_socket.ConnectFailure += OnConnectFailure;
					}
				}

				// The socket might be dead, so call Reset if it is given a new socket.
				Reset();
			}
		}

		/// <summary>
		/// Accessor for Socket.Connected
		/// </summary>
		public bool Connected => Socket?.Connected ?? false;

		#region -- Construction --

		public MessagingSocket(ReceivedMsgDelegate receivedMsgCallback, RemoteCertificateValidationCallback certValidationCallback = null)
		{
			Socket = SecureSocket.CreateClientSocket(certValidationCallback);
			ReceivedMsgCallback = receivedMsgCallback;
			SocketID = GetNextSocketID();
		}

		public MessagingSocket(ISocket socket, ReceivedMsgDelegate receivedMsgCallback)
		{
			Socket = socket;
			ReceivedMsgCallback = receivedMsgCallback;
			SocketID = GetNextSocketID();
		}

		private int GetNextSocketID()
		{
			lock (SyncSocketIDCounter)
			{
				return SocketIDCounter++;
			}
		}

		#endregion

		#region -- Connecting and Disconnecting --

		/// <summary>
		/// Initializes this object as a connection to the specified endpoint.
		/// </summary>
		/// <param name="hostname">
		/// Hostname that will be verified against the certificate
		/// provided by the remote endpoint.
		/// </param>
		/// <param name="remoteEndPoint">
		/// Identifies the remote endpoint that this object will attempt to
		/// connect to.
		/// </param>
		public void AsyncConnect(string hostname, IPEndPoint remoteEndPoint)
		{
			if (IsDisposed)
				throw new ObjectDisposedException("MessagingSocket");

			if (Socket == null)
				throw new InvalidNullStateException("Socket");

			Socket.AsyncConnect(hostname, remoteEndPoint);
		}

		public void Dispose()
		{
			IsDisposed = true;
			Socket?.Close();
		}


		public void Close()
		{
			Dispose();
		}

		public void StartReceiving()
		{
			if (Socket == null)
				throw new InvalidNullStateException("Socket");

			Socket.AsyncReceive();
		}

		private void OnSocketError(object sender, SocketErrorEventArgs e)
		{
			SocketError?.Invoke(this, e);
		}


		private void OnConnectSuccess(object sender, EventArgs e)
		{
			ConnectSuccess?.Invoke(this, e);
		}

		private void OnConnectFailure(object sender, SocketErrorEventArgs e)
		{
			ConnectFailure?.Invoke(this, e);
		}

		/// <summary>
		/// Resets read and write states in the event that the socket dies and the socket is then
		/// replaced
		/// </summary>
		private void Reset()
		{
			lock (SyncSend)
			{
				IsSending = false;
				SendingMsg = null;
			}

			lock (SyncReceive)
			{
				// Restart receiving
				WrapperBytesRead = 0;
				MsgLength = 0;
				MsgType = 0;
				ReceivingMsg = null;
				ReceiveState = ReceivingState.Ready;
				HeaderBytesRead = 0;
				HeaderBuffer = null;
				DataBytesRead = 0;
				DataBuffer = null;
			}
		}

		#endregion

		#region -- Data Sending --

		/// <summary>
		/// Prepares a message to be sent to the client. 
		/// </summary>
		/// <param name="msg">
		/// Message object to be placed in the write queue and sent.
		/// </param>
		/// <param name="sendImmediately">
		/// If true the message will be sent as soon as FIFO order allows.
		/// If false the message will only be queued and sent when this 
		/// method is called again with this flag set to true.
		/// </param>
		public void QueueAndSend(AbstractMsg msg, bool sendImmediately)
		{
			if (IsDisposed)
				throw new ObjectDisposedException("MessagingSocket");

			lock (SyncSend)
			{
				SendQueue.Enqueue(msg);

				if (sendImmediately)
					SendQueuedMsg();
			}
		}

		public void SendQueuedMsg()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("MessagingSocket");

			if (Socket == null)
				throw new InvalidNullStateException("Socket");

			lock (SyncSend)
			{
				if (Socket.Closed || IsSending)
					return;

				if (!Socket.Closed && !IsSending && (SendQueue.Count > 0))
				{
					IsSending = true;
					SendingMsg = SendQueue.Dequeue();


					int encodeLength = SendingMsg.GetEncodeLength();

					// go ahead and encode the entire message, this includes unused header bytes, but
					// we won't send them yet
					byte[] buffer = new byte[encodeLength];
					SendingMsg.Encode(buffer, 0);



					// separate the unused header bytes and the actial message body
					int datalen = encodeLength - WrapperLength;
					byte[] data = new byte[datalen];
					Array.Copy(buffer, WrapperLength, data, 0, datalen);
					int msgType = (int)(SendingMsg.Type);


					//
					// compress the data if necessary
					//
					if (data.Length > 50000)
					{
						data = ZipUtilities.ZipSingleFile(data, "");
						msgType |= ZipFlag;
					}


					// Create the encoded metadata for the message
					byte[] wrapper = new byte[WrapperLength + 8 + data.Length];

					byte[] typedata = BitConverter.GetBytes(msgType);
					byte[] lendata = BitConverter.GetBytes(WrapperLength + data.Length);

					int index = 0;
					Array.Copy(lendata, 0, wrapper, index, lendata.Length);
					index += lendata.Length;
					Array.Copy(typedata, 0, wrapper, index, typedata.Length);
					index += typedata.Length;
					Array.Copy(buffer, 0, wrapper, index, 8);
					index += 8;
					Array.Copy(data, 0, wrapper, index, data.Length);

					Logger?.LogDebug($"Socket sending msg {SendingMsg}");
					Socket.AsyncSend(wrapper, OnMsgSent);
				}
			}
		}

		private void OnMsgSent()
		{
			lock (SyncSend)
			{
				IsSending = false;

				if (SendingMsg == null)
					throw new InvalidNullStateException("SendingMsg");
				SendingMsg.ResendCounter++;

				// Delete the msg because sending it caused a reference to it to exist:
				//  the original sent message should be left alone in case we need to
				//  resend it or re-read its contents for re-broadcast.
				SendingMsg = null;

				SendQueuedMsg();
			}
		}

		#endregion

		#region -- Data Receiving --

		/// <summary>
		/// Tracks the sequence of events of a message receiving 
		/// </summary>
		enum ReceivingState
		{
			Ready = 0,
			ReadingHeader = 1,
			ReadingData = 2,
			DecryptData = 3
		}

		internal void OnReceivedData(byte[] bytesReceived)
		{
			if (IsDisposed)
				return;

			lock (SyncReceive)
			{
				int index = 0;
				bool cont = true;

				while (cont)
				{
					switch (ReceiveState)
					{
						case ReceivingState.Ready:
							int bytesToRead = Math.Min(bytesReceived.Length - index, WrapperLength - WrapperBytesRead);
							Array.Copy(bytesReceived, index, WrapperBuffer, WrapperBytesRead, bytesToRead);
							WrapperBytesRead += bytesToRead;
							index += bytesToRead;
							if (WrapperBytesRead == WrapperLength)
							{
								LastDataReceiveNotification = 0;
								MsgLength = BitConverter.ToInt32(WrapperBuffer, 0);
								MsgType = BitConverter.ToInt32(WrapperBuffer, 4);

								//
								// Get message object with MsgType, which just creates an object container typed of the msg.
								// We'll fill in this object container with some decoded information in the next phase
								//
								var msgtype = (MsgType)(MsgType & MsgTypeMask);
								ReceivingMsg = AbstractMsg.CreateMessage(msgtype);
								if (ReceivingMsg == null)
								{
									throw new Exception("The message type cannot be recognized: " + MsgType.ToString() + ":" + MsgType.ToString());
								}

								if (MsgLength < ReceivingMsg.GetHeaderLength())
								{
									throw new Exception("The message length is invalid: " + MsgLength.ToString());
								}

								HeaderBuffer = new byte[ReceivingMsg.GetHeaderLength()];
								ReceiveState = ReceivingState.ReadingHeader;
							}
							else
								cont = false;
							break;

						case ReceivingState.ReadingHeader:
							{
								if (HeaderBuffer == null)
									throw new InvalidNullStateException("HeaderBuffer");
								if (ReceivingMsg == null)
									throw new InvalidNullStateException("ReceivingMsg");

								int headerBytesToRead = Math.Min(bytesReceived.Length - index, ReceivingMsg.GetHeaderLength() - HeaderBytesRead);
								Array.Copy(bytesReceived, index, HeaderBuffer, HeaderBytesRead, headerBytesToRead);
								HeaderBytesRead += headerBytesToRead;
								index += headerBytesToRead;
								if (HeaderBytesRead == ReceivingMsg.GetHeaderLength())
								{
									//
									// Decode the header to determine data length.
									//
									ReceivingMsg.DecodeHeader(HeaderBuffer, 0);

									//
									// We now know the size of the data portion of our buffer
									//
									DataBuffer = new MemoryStream();

									ReceiveState = ReceivingState.ReadingData;
								}
								else
									cont = false;
								break;
							}

						case ReceivingState.ReadingData:
							{
								if (ReceivingMsg == null)
									throw new InvalidNullStateException("ReceivingMsg");

								int dataBytesToRead = Math.Min(bytesReceived.Length - index, MsgLength - ReceivingMsg.GetHeaderLength() - DataBytesRead);
								DataBuffer.Write(bytesReceived, index, dataBytesToRead);
								DataBytesRead += dataBytesToRead;
								index += dataBytesToRead;
								// Notify anyone listening that data is progressing
								if (DataBytesRead - LastDataReceiveNotification > MsgProgressReceiveBlockSize)
								{
									LastDataReceiveNotification = DataBytesRead;
									var progress = new MsgProgressReceivedEventArgs { Bytes = DataBytesRead, TotalSize = MsgLength };
									MsgProgressReceived?.Invoke(this, progress);
								}
								if (DataBytesRead == (MsgLength - ReceivingMsg.GetHeaderLength()))
								{
									ReceiveState = ReceivingState.DecryptData;
								}
								else
									cont = false;
								break;
							}

						case ReceivingState.DecryptData:
							if (ReceivingMsg == null)
								throw new InvalidNullStateException("ReceivingMsg");

							if (DataBuffer == null)
								throw new InvalidNullStateException("DataBuffer");

							byte[] data = DataBuffer.ToArray();
							if ((MsgType & ZipFlag) != 0)
							{
								data = ZipUtilities.UnzipSingleFile(data);
							}
							ReceivingMsg.DecodeData(data, 0);

							// State restoration
							ReceiveState = ReceivingState.Ready;
							WrapperBytesRead = 0;
							HeaderBytesRead = 0;
							DataBytesRead = 0;

							Logger?.LogDebug($"Socket received msg {ReceivingMsg}");

							// Invoke callback function
							ReceivedMsgCallback?.Invoke(ReceivingMsg);
							break; // case ReceivingState.DecryptData
					}
				} // end while
			} // end lock
		}

		#endregion


	} // end class MessagingSocket
}
