namespace Analytic.Engine {
	public class ConnectionResult {
		public ConnectionResult(bool isSuccess) {
			IsSuccess = isSuccess;
		}

		public ConnectionResult(IClientConnection? connection, ServerAddress? server, bool isSuccess) {
			Connection = connection;
			if(server != null) {
				ServerAddress = server.IPAddress.ToString();
				ServerPort = server.Port;
			}
			else {
				ServerAddress = "";
				ServerPort = 0;
			}

			IsSuccess = isSuccess;
		}

		internal ConnectionResult(IClientConnection? connection, ServerAddress? server, bool isSuccess, int errorCode, string errorMessage) {
			Connection = connection;

			if(server != null) {
				ServerAddress = server.IPAddress.ToString();
				ServerPort = server.Port;
			} else {
				ServerAddress = "";
				ServerPort = 0;
			}

			IsSuccess = isSuccess;
			ErrorCode = errorCode;
			ErrorMessage = errorMessage;
		}

		/// <summary>
		/// True if the action suceeded, False if it did not.
		/// </summary>
		public bool IsSuccess { get; } = true;
		/// <summary>
		/// The error code of the failure.
		/// </summary>
		public int ErrorCode { get; }
		/// <summary>
		/// A message describing the fatal error.
		/// </summary>
		public string ErrorMessage { get; } = "";
		/// <summary>
		/// The server that was connected to (or attempted to)
		/// </summary>
		public string ServerAddress { get; } = "";
		/// <summary>
		/// The server port that was connected to (or attempted to)
		/// </summary>
		public int ServerPort { get; }
		/// <summary>
		/// The connection instance that was connected to the server (or attempted to)
		/// </summary>
		public IClientConnection? Connection { get; }

		public override string ToString() {
			if(IsSuccess) {
				return "Success";
			}

			return $"{ErrorCode} - {ErrorMessage}";
		}
	}
}
