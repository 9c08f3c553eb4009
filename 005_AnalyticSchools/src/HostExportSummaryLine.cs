using Analytic.Engine;
using System;

namespace Analytic.Schools {
    /// <summary>
    /// Host Export Summary Line
    /// </summary>
    public class HostExportSummaryLine : IMsgEncodable {

        /// <summary>
        /// Fund Name
        /// </summary>
        public string Fund { get; set; } = "";

        /// <summary>
        /// Resource Name
        /// </summary>
        public string Resource { get; set; } = "";

        /// <summary>
        /// Object Name
        /// </summary>
        public string Object { get; set; } = "";

        /// <summary>
        /// Total Anticipated Income in the Summary Line
        /// </summary>
        public decimal Income { get; set; }

        /// <summary>
        /// Total Anticipated Expense in the Summary Line
        /// </summary>
        public decimal Expense { get; set; }

        /// <summary>
        /// Total Anticipated Net Usage in the Summary Line
        /// </summary>
        public decimal Net { get; set; }
  
        /// <summary>
        /// Default Constructor
        /// </summary>
        public HostExportSummaryLine() {
            Clear();
        }

        /// <summary>
        /// Clear the object
        /// </summary>
        public void Clear() {
            Fund = "";
            Resource = "";
            Object = "";
            Income = 0;
            Expense = 0;
            Net = 0;
        }

        #region Message Parsing
        /// <summary>
        /// Encode this object for the transmission thru the system messages.
        /// </summary>
        /// <returns>MsgData</returns>
        public MsgData MsgEncode() {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("Fund", Fund);
            map.PutValue("Resource", Resource);
            map.PutValue("Object", Object);
            map.PutValue("Income", Income);
            map.PutValue("Expense", Expense);
            map.PutValue("Net", Net);
            return map;
        }

        /// <summary>
        /// Decode this object from the transmission thru the system messages.
        /// </summary>
        /// <param name="data">MsgData</param>
        public void MsgDecode(MsgData data) {
            if (!(data is MsgDataMap map)) {
                throw new MsgDataTypeException(this.GetType().Name);
            }
            Fund = map.GetValue("Fund", Fund);
            Resource = map.GetValue("Resource", Resource);
            Object = map.GetValue("Object", Object);
            Income = map.GetValue("Income", Income);
            Expense = map.GetValue("Expense", Expense);
            Net = map.GetValue("Net", Net);
        }
        #endregion

    }

}
