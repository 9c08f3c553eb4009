/*
 * Carries the message that describes an SSL listener error; only the constructor sets it, because
 * the setter is private.
 */
namespace Analytic.Engine {
    /// <summary>
    /// Error details for a SSL listener callback
    /// </summary>
    public class SSLServerListenerErrorEventArgs {
        /// <summary>
        /// Error message
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// See Also, <see cref="Analytic.Engine.SSLServerListenerErrorEventArgs"></see>
        /// </summary>
        /// <param name="message"></param>
        public SSLServerListenerErrorEventArgs(string message) {
            Message = message;
        }
    }
}
