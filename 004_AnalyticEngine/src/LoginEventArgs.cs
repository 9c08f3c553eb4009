/*
 * Tells event handlers which kind of login event occurred.
 */
using System;

namespace Analytic.Engine {
	public class LoginEventArgs : EventArgs {
		public LoginEventType LoginEvent { get; set; }

		internal LoginEventArgs(LoginEventType eventType) {
			LoginEvent = eventType;
		}
	}
}
