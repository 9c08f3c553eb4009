/*
 * Groups a list of evaluation schedules and a list of formal-default strings under one bargaining
 * group, with one flag, and moves them to and from a message map. MsgDecode clears the lists and
 * the flag, then fills each field from its key. MsgEncode writes the same four keys, so the key
 * names in both methods must stay in step.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class EvaluationScheduleGroupPolicy : IMsgEncodable
    {
        public string BargainingGroup { get; set; }

        public List<EvaluationSchedule> PolicyItems { get; set; }
        public List<string> FormalDefaults { get; set; }

        public bool UseLastScheduledEval { get; set; }

        public EvaluationScheduleGroupPolicy()
        {
            BargainingGroup = "";
            PolicyItems = new List<EvaluationSchedule>();
            FormalDefaults = new List<string>();
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            var map = data as MsgDataMap;

            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            BargainingGroup = map.GetValue("BargainingGroup", BargainingGroup);

            // PolicyItems gets a new list here, built from the decoded "ItemArray" or left empty
            // when that key has no array. Code still holding the old list sees it only as emptied
            // by Clear.
            PolicyItems = map.GetArray("ItemArray")?.DecodeToList<EvaluationSchedule>() ?? new List<EvaluationSchedule>();

            FormalDefaults.MsgDecode(map.GetItem("FormalDefaultArray"));

            UseLastScheduledEval = map.GetValue("UseLastScheduledEval", UseLastScheduledEval);
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            map.PutValue("BargainingGroup", BargainingGroup);
            map.PutItem("ItemArray", MsgDataArray.CreateFromObjects(PolicyItems));
            map.PutItem("FormalDefaultArray", FormalDefaults.MsgEncode());
            map.PutValue("UseLastScheduledEval", UseLastScheduledEval);

            return map;
        }

        public void Clear()
        {
            PolicyItems.Clear();
            FormalDefaults.Clear();

            UseLastScheduledEval = false;
        }
    }
}
