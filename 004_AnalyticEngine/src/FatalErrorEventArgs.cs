/*
 * Reports a fatal error on a connection, together with the server address and port it used.
 */
namespace Analytic.Engine {
	public class FatalErrorEventArgs : ConnectionEventArgs {
		/// <summary>
		/// The error message
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// A connection without a server reports "missing server" and port 0.
		/// </summary>
		internal FatalErrorEventArgs(ClientConnection connection, string errorMessage)
			: base(connection.Server?.Address.ToString() ?? "missing server", connection.Server?.Port ?? 0) {
			ErrorMessage = errorMessage;
		}
	}
}
