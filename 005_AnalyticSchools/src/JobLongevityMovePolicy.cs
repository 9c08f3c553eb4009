/*
 * Holds the tenure-based move policy as a list of per-job-group items. Decoding replaces Items
 * only when the map carries "ItemArray", and encoding always writes that key, so an encoded policy
 * decodes back to the same list.
 */
using Analytic.Engine;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools
{
    public class JobLongevityMovePolicy : IMsgEncodable
    {
        //////////////////////////////////////////////////////////////////////////
        public void Clear()
        {
        }
        public void MsgDecode(MsgData data)
        {
            // Any data other than a map is rejected with MsgDataTypeException, which names this
            // class.
            if (!(data is MsgDataMap data_map)) { throw new MsgDataTypeException(GetType().Name); }
            // If the key is missing, the current Items are kept. If the key is present but its
            // array reads as null, Items becomes an empty list.
            if (data_map.ContainsKey("ItemArray"))
            {
                Items = data_map.GetArray("ItemArray")?.DecodeToList<JobLongevityMovePolicyItem>() ?? new List<JobLongevityMovePolicyItem>();
            }
        }
        public MsgData MsgEncode()
        {
            var data_map = new MsgDataMap();
            data_map.PutItem("ItemArray", MsgDataArray.CreateFromObjects(Items));
            return data_map;
        }

        public JobLongevityMovePolicyItem GetItem(string jobGroup)
        {
            // The first match in list order wins, so any later item with the same group is never
            // returned. Returns null when nothing matches.
            return Items.FirstOrDefault(x => x.JobGroup.EqualsNoCase(jobGroup));
        }

        //////////////////////////////////////////////////////////////////////////
        // 职务序列 -> 政策方案
        public List<JobLongevityMovePolicyItem> Items { get; set; } = new List<JobLongevityMovePolicyItem>();
    }
}
