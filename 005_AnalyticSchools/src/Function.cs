using Analytic.Engine;
using System;

namespace Analytic.Schools {
    /// <summary>
    /// Function Record
    /// </summary>
    public class Function : IMsgEncodable {
        /// <summary>
        /// Function Name
        /// </summary>
        public string Name { get; set; } = "";

        /// <summary>
        /// Function Description
        /// </summary>
        public string Description { get; set; } = "";

        /// <summary>
        /// Inactive Date
        /// </summary>
        public DateTime InactiveDate { get; set; }

        /// <summary>
        /// Timestamp
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// User ID
        /// </summary>
        public string UserID { get; set; } = "";

        /// <summary>
        /// State Area Code
        /// </summary>
        public string StateAreaCode { get; set; } = "";

        /// <summary>
        /// State Assignment Code
        /// </summary>
        public string StateAssignmentCode { get; set; } = "";

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Function() {
            Clear();
        }

        /// <summary>
        /// Constructor with message data encoding
        /// </summary>
        /// <param name="data">Message Data</param>
        public Function(MsgData data) {
            MsgDecode(data);
        }
        #endregion

        #region Override
        /// <summary>
        /// Returns the function name.
        /// </summary>
        public override string ToString() {
            return Name;
        }
        #endregion
  
        /// <summary>
        /// Clear the object
        /// </summary>
        public void Clear() {
            Name = "";
            Description = "";
            InactiveDate = StandardValues.DefaultMaxDate;
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
            StateAssignmentCode = "";
            StateAreaCode = "";
        }

        #region Message Parsing
        /// <summary>
        /// Encode this object for the transmission thru the system messages.
        /// </summary>
        /// <returns>MsgData</returns>
        public MsgData MsgEncode() {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("Name", Name);
            map.PutValue("Description", Description);
            map.PutValue("InactiveDate", InactiveDate);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);
            map.PutValue("StateAreaCode", StateAreaCode);
            map.PutValue("StateAssignmentCode", StateAssignmentCode);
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
            Name = map.GetValue("Name", Name);
            Description = map.GetValue("Description", Description);
            InactiveDate = map.GetValue("InactiveDate", InactiveDate);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
            StateAreaCode = map.GetValue("StateAreaCode", StateAreaCode);
            StateAssignmentCode = map.GetValue("StateAssignmentCode", StateAssignmentCode);
        }
        #endregion

    }


}
