/*
 * A report column for a group of accounts with a type and total flags. It is serialised to and
 * from a MsgDataMap with the base column data nested under its own key.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class SummaryReportAccountGroup : ReportColumn
    {
        public AccountGroupType Type { get; set; }

        public bool IsTotal { get; set; }

        public bool IsGrandTotal { get; set; }

        public AccountSelectionCollection Accounts { get; set; } = new AccountSelectionCollection();

        /// <summary>
        /// A new group starts with one empty-string entry in its included accounts.
        /// </summary>
        public SummaryReportAccountGroup()
        {
            Accounts.IncludeAccounts.Add("");
        }

        public override MsgData MsgEncode()
        {
            MsgDataMap msgData = new MsgDataMap();
            msgData.PutItem("Base", base.MsgEncode());
            msgData.PutValue("Type", Type.ToString());
            msgData.PutValue("IsTotal", IsTotal);
            msgData.PutValue("IsGrandTotal", IsGrandTotal);
            msgData.EncodeObject("Accounts", Accounts);

            return msgData;
        }
        public override void MsgDecode(MsgData data)
        {
            var mapData = data as MsgDataMap;
            if (mapData == null) {
                throw new MsgDataTypeException(GetType().Name);
            }

            if (mapData.ContainsKey("base")) {
                base.MsgDecode(mapData.GetItem("Base"));
            }

            // Type is stored as the enum name. A missing or unrecognised name keeps the current
            // Type, and absent flags keep their current values.
            if (Enum.TryParse(mapData.GetValue("Type", Type.ToString()), out AccountGroupType type)) {
                Type = type;
            }

            IsTotal = mapData.GetValue("IsTotal", IsTotal);
            IsGrandTotal = mapData.GetValue("IsGrandTotal", IsGrandTotal);
            mapData.DecodeObject("Accounts", Accounts);
        }
    }
}
