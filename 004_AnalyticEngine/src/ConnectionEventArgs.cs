using System;

namespace Analytic.Engine {
	public class ConnectionEventArgs : EventArgs {
		internal ConnectionEventArgs(string address, int port) {
			ServerAddress = address;
			ServerPort = port;
		}

		/// <summary>
		/// The server that was connected to, sometimes reflects the real IP address, other times the hostname, depending on what reached this client
		/// </summary>
		public string ServerAddress { get; } = "";
		/// <summary>
		/// The server port that was connected to
		/// </summary>
		public int ServerPort { get; }
	}
}
