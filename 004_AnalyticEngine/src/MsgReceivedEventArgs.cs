/*
 * Passes a received message to handlers along with the server it came from.
 */
namespace Analytic.Engine {
	public class MsgReceivedEventArgs : ConnectionEventArgs {
		/// <summary>
		/// The message that was received.
		/// </summary>
		public Msg Msg { get; set; }

		/// <summary>
		/// For messages with no connection, the address is empty and the port is zero.
		/// </summary>
		public MsgReceivedEventArgs(Msg msg)
			: base("", 0) {
			Msg = msg;
		}

		public MsgReceivedEventArgs(ClientConnection connection, Msg msg)
			: base(connection.Server?.Address.ToString() ?? "missing server", connection.Server?.Port ?? 0) {
			Msg = msg;
		}
	}
}
