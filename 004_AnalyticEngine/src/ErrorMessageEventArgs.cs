/*
 * Carries an error message text to event handlers; it starts as an empty string.
 */
using System;

namespace Analytic.Engine {
	public class ErrorMessageEventArgs : EventArgs {
		public string Message { get; set; } = "";
	}
}
