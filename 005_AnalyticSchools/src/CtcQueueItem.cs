/*
 * Holds a single numeric ID and carries it to and from a keyed message map, where it is stored
 * under the key "ID".
 */
using Analytic.Engine;

namespace Analytic.Schools
{
	public class CtcQueueItem : IMsgEncodable
	{
        public int ID { get; set; }

		public CtcQueueItem()
		{
			Clear();
		}
		
		public void Clear()
		{
            ID = 0;
		}
		
		public void MsgDecode(MsgData data)
		{
			Clear();
			MsgDataMap map = data as MsgDataMap;
			if (map == null)
			{
				throw new MsgDataTypeException(GetType().Name);
			}

            // Clear has already reset ID to 0, so a map without an "ID" entry decodes as 0.
            ID = map.GetValue("ID", ID);
		}
		
		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();
            map.PutValue("ID", ID);
			return map;
		}
    }
}
