/*
 * Converts between host name strings and the Host enum in both directions. GetHost looks only at
 * the first three letters, ignoring case, so a full name, a short code or any longer text starting
 * with a known prefix all resolve to the same value. GetHostName returns one fixed uppercase name
 * per enum value, and each of those names parses back to the same value through GetHost.
 */
using System;

namespace Analytic.Schools {
    /// <summary>
    /// Class with functions to deal with host names and enum Host.
    /// </summary>
    public static class HostParser {

        /// <summary>
        /// Get the enum correspoding to a host name
        /// </summary>
        /// <param name="hostname">Host name</param>
        /// <returns>Host enum</returns>
        public static Host GetHost(string hostname) {
            // Substring(0, 3) would throw on a shorter string, so a name of two characters or
            // fewer maps to Host.None; a null hostname throws here when Length is read.
            if (hostname.Length < 3) return Host.None;
            Host nHost;
            // For example, "Munis" and "MUN01" both give "mun" and so Host.Munis, and "Escape" and
            // "ESC" both give Host.Escape.
            switch (hostname.Substring(0, 3).ToLower()) {
                case "qss":
                    nHost = Host.Qss;
                    break;
                case "mun":
                    nHost = Host.Munis;
                    break;
                case "bit":
                    nHost = Host.Bitech;
                    break;
                case "smc":
                    nHost = Host.Smcoe;
                    break;
                case "esc":
                    nHost = Host.Escape;
                    break;
                case "cim":
                    nHost = Host.Cims;
                    break;
                case "peo":
                    nHost = Host.PeopleSoft;
                    break;
                case "dat":
                    nHost = Host.Datatel;
                    break;
                case "def":
                    nHost = Host.Default;
                    break;
                case "tco":
                    nHost = Host.Tcoe;
                    break;
                case "ban":
                    nHost = Host.Banner;
                    break;
                case "oth":
                    nHost = Host.Other;
                    break;
                case "scc":
                    nHost = Host.Sccoe;
                    break;
                // Any prefix not listed above, including the empty-string result GetHostName gives
                // for unlisted hosts, becomes Host.None.
                default:
                    nHost = Host.None;
                    break;
            }
            return nHost;
        }


        /// <summary>
        /// Get the host name corresponding to the Host enum.
        /// </summary>
        /// <param name="nType">Host enum</param>
        /// <returns>Host name</returns>
        public static string GetHostName(Host nType) {
            string hostname;
            switch (nType) {
                case Host.Bitech:
                    hostname = "BITECH";
                    break;
                case Host.Smcoe:
                    hostname = "SMCOE";
                    break;
                case Host.Qss:
                    hostname = "QSS";
                    break;
                case Host.Escape:
                    hostname = "ESC";
                    break;
                case Host.Cims:
                    hostname = "CIMS";
                    break;
                case Host.Munis:
                    hostname = "MUNIS";
                    break;
                case Host.Other:
                    hostname = "OTHER";
                    break;
                case Host.Default:
                    hostname = "DEFAULT";
                    break;
                case Host.Tcoe:
                    hostname = "TCOE";
                    break;
                case Host.Sccoe:
                    hostname = "SCCOE";
                    break;
                case Host.Banner:
                    hostname = "BANNER";
                    break;
                // Host.PeopleSoft, Host.Datatel and Host.None have no case here and get an empty
                // string, which GetHost turns into Host.None rather than the original value.
                default:
                    hostname = "";
                    break;
            }
            return hostname;
        }


    }

}
