/*
 * Collects the options and server endpoints a client connection uses, with defaults set in the
 * field initializers. Servers are added either by address or by hostname. A hostname that is not a
 * literal address is resolved through DNS, and IPv4 results are preferred. Clone gives each copy
 * its own server list so one holder can't alter another's list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace Analytic.Engine {
	public class ConnectionSettings : ICloneable {
		public ConnectionSettings() {
		}

		/// <summary>
		/// Adds a server ip address and port to the list of servers to connect to.
		/// </summary>
		public void AddServer(IPAddress address, int port) {
			ServerAddress server = new ServerAddress {
				Hostname = address.ToString(),
				IPEndPoint = new IPEndPoint(address, port)
			};

			_serverList.Add(server);
		}

		/// <summary>
		/// Adds a server hostname or IP (both ip4/ipv6) and port to the list of servers to connect to.
		/// </summary>
		public void AddServer(string hostname, int port) {
			// Any failure, such as a DNS lookup that throws, is swallowed and leaves the list
			// unchanged.
			try {
				Regex ip4 = new Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}"); // Does not validate format (255.256.0.0), only checks for 999.999.999.999, used for logging hostname.

				if(ip4.Match(hostname).Success) {
					if(IPAddress.TryParse(hostname, out IPAddress? asIP)) {
						_serverList.Add(new ServerAddress { Hostname = hostname, IPEndPoint = new IPEndPoint(asIP, port) });
					}
				}
				else if(IPAddress.TryParse(hostname, out IPAddress? asIP6)) {
					_serverList.Add(new ServerAddress { Hostname = hostname, IPEndPoint = new IPEndPoint(asIP6, port) });
				}
				else {
					IPHostEntry hostEntry = Dns.GetHostEntry(hostname);
					// Compared after the first pass to tell whether this call added any IPv4
					// entry, since the list may already hold other servers.
					int countBefore = _serverList.Count;
					// Every entry keeps the hostname as passed, so a host resolving to two IPv4
					// addresses adds two entries with the same Hostname.
					foreach(IPAddress addr in hostEntry.AddressList) { // typically gets both IPv4 and IPv6 address
						if(ip4.Match(addr.ToString()).Success) {
							_serverList.Add(new ServerAddress { Hostname = hostname, IPEndPoint = new IPEndPoint(addr, port) });
						}
					}
					// A host with only IPv6 records still gets entries, because every returned
					// address is added here.
					if(_serverList.Count == countBefore) { // no IPv4 address, use the IPv6 addresses
						foreach(IPAddress addr in hostEntry.AddressList) {
							_serverList.Add(new ServerAddress { Hostname = hostname, IPEndPoint = new IPEndPoint(addr, port) });
						}
					}
				}
			}
			catch(Exception) {
				// do nothing. Do not add server
			}
		}

		public string LoginString { get { return _loginString; } set { _loginString = value; } }
		public bool CreateStatusSocket { get { return _createStatusSocket; } set { _createStatusSocket = value; } }
		public bool EnableReconnect { get { return _enableReconnect; } set { _enableReconnect = value; } }
		internal List<ServerAddress> ServerList { get { return _serverList; } }
		public int MaxReconnectAttempts { get { return _maxReconnectAttempts; } set { _maxReconnectAttempts = value; } }
		public int ConnectAttemptsPerServer { get { return _connectAttempts; } set { _connectAttempts = value; } }
		public int ReconnectAttemptsPerServer { get { return _reconnectAttempts; } set { _reconnectAttempts = value; } }
		public bool ResendMsgOnReconnect { get { return _resendMsgOnError; } set { _resendMsgOnError = value; } }
		public int IdleReconnectDelay { get { return _idleReconnectDelay; } set { _idleReconnectDelay = value; } }
		public int BusyReconnectDelay { get { return _busyReconnectDelay; } set { _busyReconnectDelay = value; } }
		public int InitialReconnectDelay { get { return _initialReconnectDelay; } set { _initialReconnectDelay = value; } }
		public int ConnectTimeout { get { return _connectTimeout; } set { _connectTimeout = value; } }
		public bool IgnoreCertificateErrors { get { return _ignoreCertificateErrors; } set { _ignoreCertificateErrors = value; } }

		public object Clone() {
			// MemberwiseClone copies every value and string field; only the list needs replacing,
			// since the copy would otherwise share it.
			ConnectionSettings v = (ConnectionSettings)MemberwiseClone();
			v._serverList = new List<ServerAddress>();

			foreach(ServerAddress addr in _serverList) {
				// Each entry is a new ServerAddress, but its IPEndPoint object is shared between
				// original and copy.
				v.ServerList.Add(new ServerAddress { Hostname = addr.Hostname, IPEndPoint = addr.IPEndPoint });
			}

			return v;
		}

		/// <summary>
		/// By default reconnect and message resend are on, while the status socket and ignoring
		/// certificate errors are off.
		/// </summary>
		private string _loginString = "";
		private List<ServerAddress> _serverList = new List<ServerAddress>();
		private bool _createStatusSocket = false;
		private bool _enableReconnect = true;
		private bool _resendMsgOnError = true;
		private int _maxReconnectAttempts = 15;
		private int _connectAttempts = 3;
		private int _reconnectAttempts = 3;
		private int _idleReconnectDelay = 8000;
		private int _busyReconnectDelay = 3000;
		private int _initialReconnectDelay = 2000;
		private int _connectTimeout = 10000;
		private bool _ignoreCertificateErrors = false;
	}
}
