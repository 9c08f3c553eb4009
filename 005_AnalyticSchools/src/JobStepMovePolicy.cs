/*
 * Keeps a list of job-step move rules that round-trips through a message map under one shared key,
 * with lookup by group.
 */
using Analytic.Engine;
using System.Collections.Generic;

using System.Linq;

namespace Analytic.Schools
{
    public class JobStepMovePolicy : IMsgEncodable
    {
        public List<JobStepMovePolicyItem> Items { get; set; } = new List<JobStepMovePolicyItem>();
        public void Clear ()
        {

        }
        public void MsgDecode ( MsgData data )
        {
            if (( data is MsgDataMap map ) == false)
            {
                throw new MsgDataTypeException(GetType().Name);
            }
            // When the key is absent, Items keeps its current list; a null array becomes an empty
            // list.
            if (map.ContainsKey("ItemArray"))
            {
                Items = map.GetArray("ItemArray")?.DecodeToList<JobStepMovePolicyItem>() ?? new List<JobStepMovePolicyItem>();
            }
        }
        public MsgData MsgEncode ()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutItem("ItemArray", MsgDataArray.CreateFromObjects(Items));
            return map;
        }
        JobStepMovePolicyItem GetItem ( string jobGroup )
        {
            // Returns the first match, or null when none matches.
            return Items.FirstOrDefault(x => x.JobGroup.EqualsNoCase(jobGroup));
        }

    }
}
