/*
 * Holds the service-based move policy as a list of per-job-group items under the message key
 * "ItemArray". It uses the same decode, encode and lookup steps as the tenure policy, and only the
 * item type differs.
 */
using Analytic.Engine;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools
{
    public class JobServiceMovePolicy : IMsgEncodable
    {
        //////////////////////////////////////////////////////////////////////////
        public void Clear()
        {
        }
        public void MsgDecode(MsgData data)
        {
            // Only a map is accepted. Any other data throws MsgDataTypeException with this class
            // name.
            if (!(data is MsgDataMap data_map)) { throw new MsgDataTypeException(GetType().Name); }
            // A missing key leaves the existing Items as they are. A present key whose array is
            // null gives an empty list instead of null.
            if (data_map.ContainsKey("ItemArray"))
            {
                Items = data_map.GetArray("ItemArray")?.DecodeToList<JobServiceMovePolicyItem>() ?? new List<JobServiceMovePolicyItem>();
            }
        }
        public MsgData MsgEncode()
        {
            var data_map = new MsgDataMap();
            // The key is written even when Items is empty, so decoding the result always replaces
            // the list.
            data_map.PutItem("ItemArray", MsgDataArray.CreateFromObjects(Items));
            return data_map;
        }

        public JobServiceMovePolicyItem GetItem(string jobGroup)
        {
            // Returns the earliest item whose group matches without regard to case, or null if
            // none does.
            return Items.FirstOrDefault(x => x.JobGroup.EqualsNoCase(jobGroup));
        }

        //////////////////////////////////////////////////////////////////////////
        // 职务序列 -> 政策方案
        public List<JobServiceMovePolicyItem> Items { get; set; } = new List<JobServiceMovePolicyItem>();
    }
}
