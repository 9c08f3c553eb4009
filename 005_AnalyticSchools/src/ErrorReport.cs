using System;
using System.Collections.Generic;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents an exception that was sent to the server
    /// </summary>
    public class ErrorReport : IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// Gets or sets the raw data of the exception report
        /// </summary>
        public string Data { get; set; } = "";

        /// <summary>
        /// Gets or sets the last known server user that was logged in during the error
        /// </summary>
        public string UserID { get; set; } = "";

        /// <summary>
        /// Gets or sets the last known client that was loaded during the error
        /// </summary>
        public string Client { get; set; } = "";

        /// <summary>
        /// Gets or sets the year of the decision that was loaded at the time of the error
        /// </summary>
        public int? Year { get; set; }

        /// <summary>
        /// Gets or sets the clone description of the decision that was loaded at the time of the error
        /// </summary>
        public string Clone { get; set; } = "";

        /// <summary>
        /// Gets or sets a flag that indicates if this error report is a client error
        /// rather than a server error
        /// </summary>
        public bool IsClientError { get; set; }

        /// <summary>
        /// Gets or sets the software version number that the user was using when the exception occurred
        /// </summary>
        public string Version { get; set; } = "";

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Construct a new, empty error report
        /// </summary>
        public ErrorReport()
        {
        }

        /// <summary>
        /// Construct a new error report with the given report data
        /// </summary>
        /// <param name="data">The raw data of the exception report</param>
        public ErrorReport(string data)
        {
            Data = data;
        }

        /// <summary>
        /// (IMsgEncodable) - Decode the specified encoded message
        /// </summary>
        /// <param name="data">The encoded message</param>
        public void MsgDecode(MsgData data)
        {
            MsgDataMap? map = data as MsgDataMap;

            if (map == null)
            {
                return;
            }

            Client           = map.GetValue("Client", Client);
            UserID           = map.GetValue("UserID", UserID);
            Clone            = map.GetValue("Clone", Clone);
            Version          = map.GetValue("Version", Version);
            Year             = map.GetValue("Year", Year);
            Data             = map.GetValue("Data", Data);
            IsClientError    = map.GetValue("IsClientError", IsClientError);
        }

        /// <summary>
        /// (IMsgEncodable) - Encode
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap(new Dictionary<string, object?>
            {
                ["Client"                  ] = Client,
                ["UserID"                  ] = UserID,
                ["Clone"                   ] = Clone,
                ["Version"                 ] = Version,
                ["Year"                    ] = Year,
                ["Data"                    ] = Data,
                ["IsClientError"           ] = IsClientError
            });

            return map;
        }
    }
}
