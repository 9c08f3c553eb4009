/*
 * Holds one effective date and converts it to and from a message map under the key EffectiveDate.
 * Decoding first resets to StandardValues.DefaultDate, which becomes GetValue's fallback; data
 * that is not a map throws MsgDataTypeException.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class PositionBudgetRecord : IMsgEncodable
	{
		public DateTime EffectiveDate { get; set; }

		public PositionBudgetRecord()
		{
			Clear();
		}

		public void Clear()
		{
			EffectiveDate = StandardValues.DefaultDate;
		}

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutValue("EffectiveDate", EffectiveDate);

			return map;
		}

		public void MsgDecode(MsgData data)
		{
			Clear();

			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(GetType().Name);

			EffectiveDate = map.GetValue("EffectiveDate", EffectiveDate);
		}
	}
}
