using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents a calendar event for an employee (maternity leave, FMLA, etc.)
    /// </summary>
    /// <seealso cref="Analytic.Schools.Employee"/>
    public class EmployeeEvent : IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// The date of this event
        /// </summary>
        public DateTime Date { get; set; } = default!;

        /// <summary>
        /// The type of this event ("Extended", "MedicalLeave7", or "MedicalLeave30")
        /// </summary>
        public string Type { get; set; } = "";

        /// <summary>
        /// The beginning value that was set on the date of the event
        /// </summary>
        public string FromValue { get; set; } = "";

        /// <summary>
        /// The ending value that was set on the date of the event
        /// </summary>
        public string ToValue { get; set; } = "";

        /// <summary>
        /// Additional notes about this event
        /// </summary>
        public string Notes { get; set; } = "";

        /// <summary>
        /// The time that this event was added or updated
        /// </summary>
        public DateTime Timestamp { get; set; } = default!;

        /// <summary>
        /// The ID of the user who last updated this record
        /// </summary>
        public string UserID { get; set; } = "";

        /// <summary>
        /// Common date string for this event - converted from Date
        /// </summary>
        public string DateFindString { get; set; } = "";

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Construct a new employee event
        /// </summary>
        public EmployeeEvent()
        {
            Clear();
        }

        /// <summary>
        /// Clear all of the values in this record
        /// </summary>
        public virtual void Clear()
        {
            Date                                = StandardValues.DefaultDate;
            Type                                = "";
            FromValue                           = "";
            ToValue                             = "";
            Notes                               = "";
            DateFindString                      = "";
            Timestamp                           = StandardValues.DefaultDate;
            UserID                              = "";
        }

        // (IMsgEncodable) ---------------------------------------------------

        /// <summary>
        /// (IMsgEncodable) - Encode this object and all sub-objects
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Date", Date);
            map.PutValue("Type", Type);
            map.PutValue("FromValue", FromValue);
            map.PutValue("ToValue", ToValue);
            map.PutValue("Notes", Notes);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);

            return map;
        }

        /// <summary>
        /// (IMsgEncodable) - Decode the specified encoded message
        /// </summary>
        /// <param name="data">The encoded message</param>
        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap? map = data as MsgDataMap;

            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Date                               = map.GetValue("Date", Date);
            Type                               = map.GetValue("Type", Type);
            FromValue                          = map.GetValue("FromValue", FromValue);
            ToValue                            = map.GetValue("ToValue", ToValue);
            Notes                              = map.GetValue("Notes", Notes);
            Timestamp                          = map.GetValue("Timestamp", Timestamp);
            UserID                             = map.GetValue("UserID", UserID);
        }
    }
}
