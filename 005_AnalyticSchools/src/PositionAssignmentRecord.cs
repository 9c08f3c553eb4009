/*
 * Holds one position ID and converts it to and from a message map under the key PositionID.
 * Decoding resets to zero first and passes that value as GetValue's fallback; data that is not a
 * map throws MsgDataTypeException.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class PositionAssignmentRecord : IMsgEncodable
	{
		public int PositionID { get; set; }

		public PositionAssignmentRecord()
		{
			Clear();
		}

		public void Clear()
		{
			PositionID = 0;
		}

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutValue("PositionID", PositionID);

			return map;
		}

		public void MsgDecode(MsgData data)
		{
			Clear();

			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(GetType().Name);

			PositionID = map.GetValue("PositionID", PositionID);
		}
	}
}
