namespace Analytic.Engine {
	public class DisconnectedEventArgs : ConnectionEventArgs {
		/// <summary>
		/// The error code
		/// </summary>
		public int ErrorCode { get; } = -1;
		/// <summary>
		/// The error message
		/// </summary>
		public string ErrorMessage { get; }
		/// <summary>
		/// True if the client app is attempting to reconnect to a server
		/// </summary>
		public bool IsReconnecting { get; }

		internal DisconnectedEventArgs(ClientConnection connection, bool isReconnecting, int errorCode, string errorMessage)
			: base(connection.Server?.Address.ToString() ?? "missing server", connection.Server?.Port ?? 0) {
			IsReconnecting = isReconnecting;
			ErrorCode = errorCode;
			ErrorMessage = errorMessage;
		}
	}
}
