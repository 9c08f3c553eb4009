/*
 * Holds a server's hostname and resolved endpoint; IPAddress and Port read from IPEndPoint and
 * throw InvalidNullStateException while it is unset.
 */
using System.Net;

namespace Analytic.Engine {
    public class ServerAddress {
        /// <summary>
        /// Counter starting at zero that only code in this assembly can change.
        /// </summary>
        internal uint Attempts { get; set; } = 0;

        public string Hostname { get; set; } = "";

        public IPEndPoint? IPEndPoint { get; set; }

        public IPAddress IPAddress {
            get {
                var ip = IPEndPoint?.Address;
                if (ip == null)
                    throw new InvalidNullStateException(nameof(IPEndPoint));
                return ip;
            }
        }

        public int Port {
            get {
                var port = IPEndPoint;
                if (port == null)
                    throw new InvalidNullStateException(nameof(IPEndPoint));
                return port.Port;
            }
        }
    }
}
