using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Class to manage an basic date item.
    /// </summary>
    public class DateItem : IMsgEncodable, IDateRange
    {
        /// <summary>
        /// Gets the string used to find the date structure item.
        /// </summary>
        public string DateFindString { get; set; } = "";
        /// <summary>
        /// The effective date.
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// The expiration date.
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// The value - typically amounts or hourly rates.
        /// </summary>
        public string Value { get; set; } = "";
        /// <summary>
        /// The timestamp of the value.
        /// </summary>
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// The ID of the user who made a change to the value.
        /// </summary>
        public string UserID { get; set; } = "";

        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        public DateItem()
        {
            Clear();
        }
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            StartDate = StandardValues.DefaultDate;
            EndDate = StandardValues.DefaultMaxDate;
            Value = "";
            DateFindString = "";
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
        }
        /// <summary>
        /// Returns a MsgData instance that represents this object.
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            map.PutValue("Value", Value);
            map.PutValue("EffectiveDate", StartDate);
            map.PutValue("EndDate", EndDate);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);
            return map;
        }
        /// <summary>
        /// Decodes the MsgData instance into this object.
        /// </summary>
        /// <param name="data"></param>
        public void MsgDecode(MsgData data)
        {
            if (!(data is MsgDataMap))
                throw new MsgDataTypeException(GetType().Name);

            var map = (MsgDataMap)data;
            Value = map.GetValue("Value", Value);
            StartDate = map.GetValue("EffectiveDate", StartDate);
            EndDate = map.GetValue("EndDate", EndDate);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
        }
    }
}
