/*
 * Encodes as an empty message map; decoding only checks that the data is a map.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
	public class PositionEmployeeData : IMsgEncodable
	{
		public MsgData MsgEncode()
		{
			return new MsgDataMap();
		}

		public void MsgDecode(MsgData data)
		{
			if (!(data is MsgDataMap))
				throw new MsgDataTypeException(GetType().Name);
		}
	}
}
