/*
 * Carries the ServerConnection of a client that has connected and logged in, as the server
 * listener hands it out.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Analytic.Engine
{
    /// <summary>
    /// Encapsulates results of the SSLServerListener class when a client has connected and successfully logged in.
    /// </summary>
    public class SSLServerListenerResults
    {
        /// <summary>
        /// The internal constructor keeps creation inside this library.
        /// </summary>
        internal SSLServerListenerResults(ServerConnection connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// Gets the connection to the client.
        /// </summary>
        public ServerConnection Connection { get; private set; }
    }
}
