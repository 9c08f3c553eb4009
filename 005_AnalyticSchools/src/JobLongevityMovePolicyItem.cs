using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    // *********************** JobLongevityMovePolicyItem.cs ***********************
    //
    // One rule for moving someone to a new longevity
    //
    //////////////////////////////////////////////////////////////////////

    public class JobLongevityMovePolicyItem : IMsgEncodable
    {
        // what job group are these rules affecting
        public string JobGroup { get; set; } = "";

        // option to turn off this policy item
        public bool IsDisabled { get; set; }

        // date on which the longevity move takes place
        public MoveDateOption MoveDate { get; set; } = MoveDateOption.FirstOfYear;

        // (optional) what %age fte does this policy affect
        public decimal PercentAssignedYear { get; set; } = 1.0m;

        // (optional) does a minimum fte affect these employees
        public decimal MinimumFte { get; set; }

        // (optional) timeframe affect these employees
        public Month CutoffMonth { get; set; } = Month.January;
        public int CutoffDay { get; set; } = 1;

        public void Clear()
        {
            JobGroup = "";
            IsDisabled = false;
            MoveDate = MoveDateOption.FirstOfYear;
            PercentAssignedYear = 1.0m;
            MinimumFte = 0m;
            CutoffMonth = Month.January;
            CutoffDay = 1;
        }

        public void MsgDecode(MsgData data)
        {
            MsgDataMap map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            JobGroup = map.GetValue("JobGroup", JobGroup);
            IsDisabled = map.GetValue("IsDisabled", IsDisabled);
            if (Enum.TryParse(map.GetValue("MoveDate", MoveDate.ToString()), out MoveDateOption moveDate))
            {
                MoveDate = moveDate;
            }

            PercentAssignedYear = map.GetValue("PercentAssignedYear", PercentAssignedYear);
            MinimumFte = map.GetValue("MinimumFTE", MinimumFte);
            CutoffMonth = (Month)map.GetValue("CutoffMonth", (int)CutoffMonth);
            CutoffDay = map.GetValue("CutoffDay", CutoffDay);
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("JobGroup", JobGroup);
            map.PutValue("IsDisabled", IsDisabled);
            map.PutValue("MoveDate", MoveDate.ToString());
            map.PutValue("PercentAssignedYear", PercentAssignedYear);
            map.PutValue("MinimumFTE", MinimumFte);
            map.PutValue("CutoffMonth", (int)CutoffMonth);
            map.PutValue("CutoffDay", CutoffDay);

            return map;
        }
    }
}
