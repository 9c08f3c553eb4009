/*
 * Holds one submission record (year, identifier, timestamp, a correction flag with the receipt ID
 * it corrects, and the employee IDs included) and converts it to and from a MsgDataMap. MsgDecode
 * starts from Clear, so every key missing from the map yields the cleared value rather than a
 * leftover one. MsgEncode writes the same key names, with the IDs nested under "EmpIDArray".
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Irs1095BSubmissionRecord : IMsgEncodable
    {
        public string Uuid { get; set; } = "";
        public int Year { get; set; } = 0;
        public DateTime Timestamp { get; set; }
        public bool IsCorrection { get; set; } = false;
        public string OriginalReceiptID { get; set; } = "";

        public List<int> EmpIDs { get; set; } = new List<int>();

        public void Clear()
        {
            Year = 0;
            Uuid = "";
            Timestamp = StandardValues.DefaultDate;
            IsCorrection = false;
            OriginalReceiptID = "";
            // A fresh list is assigned rather than emptying the old one, so a list obtained from
            // EmpIDs earlier is left untouched; without "EmpIDArray", decoding leaves this empty
            // list.
            EmpIDs = new List<int>();
        }

        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(this.GetType().Name);

            Year = map.GetValue("Year", Year);
            Uuid = map.GetValue("Uuid", Uuid);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            IsCorrection = map.GetValue("IsCorrection", IsCorrection);
            OriginalReceiptID = map.GetValue("OriginalReceiptID", OriginalReceiptID);

            if (map.ContainsKey("EmpIDArray"))
            {
                EmpIDs.MsgDecode(map.GetItem("EmpIDArray"));
            }
        }

        public MsgData MsgEncode()
        {
            MsgDataMap msg = new MsgDataMap();
            msg.PutValue("Year", Year);
            msg.PutValue("Uuid", Uuid);
            msg.PutValue("Timestamp", Timestamp);
            msg.PutValue("IsCorrection", IsCorrection);
            msg.PutValue("OriginalReceiptID", OriginalReceiptID);
            msg.PutItem("EmpIDArray", EmpIDs.MsgEncode());
            return msg;
        }
    }
}
