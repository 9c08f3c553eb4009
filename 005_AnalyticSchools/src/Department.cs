/*
 * A department record with name, description, location, type, state code and audit fields,
 * round-tripped through a MsgDataMap. Both constructors end in a cleared state: the default one
 * calls Clear directly, and the MsgData one calls MsgDecode, which clears first and then reads
 * each key with the cleared value as its fallback. ToString returns only the name, so string
 * conversion shows nothing else about the department.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Department : IMsgEncodable
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public DateTime InactiveDate { get; set; }
        public DateTime Timestamp { get; set; }
        public string UserID { get; set; } = "";
        public string Location { get; set; } = "";
        public string Type { get; set; } = "";
        public string StateCode { get; set; } = "";

        public Department() { Clear(); }
        /// <summary>
        /// Builds the object straight from message data and throws MsgDataTypeException when the
        /// data is not a map.
        /// </summary>
        public Department(MsgData data)
        {
            MsgDecode(data);
        }
        public override string ToString()
        {
            return Name;
        }
        public void Clear()
        {
            Name = "";
            Description = "";
            // InactiveDate defaults to the max-date constant, so a department decoded without an
            // InactiveDate key carries that constant rather than the default date.
            InactiveDate = StandardValues.DefaultMaxDate;
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
            Location = "";
            Type = "";
            StateCode = "";
        }
        public MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutValue("Name", Name);
            data.PutValue("Description", Description);
            data.PutValue("InactiveDate", InactiveDate);
            data.PutValue("Timestamp", Timestamp);
            data.PutValue("UserID", UserID);
            data.PutValue("Location", Location);
            data.PutValue("Type", Type);
            data.PutValue("StateCode", StateCode);
            return data;
        }
        public void MsgDecode(MsgData data)
        {
            Clear();
            // Clear has already run, so non-map data throws with the object reset.
            if (!(data is MsgDataMap dataMap)) throw new MsgDataTypeException(GetType().Name);
            Name = dataMap.GetValue("Name", Name);
            Description = dataMap.GetValue("Description", Description);
            InactiveDate = dataMap.GetValue("InactiveDate", InactiveDate);
            UserID = dataMap.GetValue("UserID", UserID);
            Timestamp = dataMap.GetValue("Timestamp", Timestamp);
            Location = dataMap.GetValue("Location", Location);
            Type = dataMap.GetValue("Type", Type);
            StateCode = dataMap.GetValue("StateCode", StateCode);
        }
    }
}
