/*
 * Defines a job group record (name, description, class, bargaining group, salary table type and an
 * FTE flag) and maps it to and from MsgDataMap. SalaryTableType passes through
 * SalaryTable.TranslateType in both directions, so the map holds the translated form rather than
 * the enum itself.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class JobGroup : IMsgEncodable
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public string Class { get; set; } = "";
        public string BargainingGroup { get; set; } = "";
        public SalaryTableType SalaryTableType { get; set; }
        public bool IsFteBased { get; set; }
        public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;
        public string UserID { get; set; } = "";

        public JobGroup()
        {
            Clear();
        }

        /// <summary>
        /// Skips Clear, so keys missing from data leave the property initializers in place.
        /// SalaryTableType, which has no initializer, then keeps the enum's default value and is
        /// not explicitly set to SalaryTableType.None as Clear does.
        /// </summary>
        public JobGroup(MsgData data)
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
            Class = "";
            BargainingGroup = "";
            SalaryTableType = SalaryTableType.None;
            IsFteBased = false;
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Name", Name);
            map.PutValue("Description", Description);
            map.PutValue("Class", Class);
            map.PutValue("BargainingGroup", BargainingGroup);
            map.PutValue("SalaryTableType", SalaryTable.TranslateType(SalaryTableType));
            map.PutValue("IsFteBased", IsFteBased);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            MsgDataMap map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            Name = map.GetValue("Name", Name);
            Description = map.GetValue("Description", Description);
            Class = map.GetValue("Class", Class);
            BargainingGroup = map.GetValue("BargainingGroup", BargainingGroup);
            // The current type is translated to its map form to serve as the fallback, and the
            // value read is translated back. A missing key therefore keeps the existing
            // SalaryTableType.
            SalaryTableType = SalaryTable.TranslateType(map.GetValue("SalaryTableType", SalaryTable.TranslateType(SalaryTableType)));
            IsFteBased = map.GetValue("IsFteBased", IsFteBased);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
        }
    }
}
