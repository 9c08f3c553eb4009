/*
 * Holds one dated extra-pay stipend and converts it to and from a MsgDataMap. MsgDecode clears the
 * object before reading, so the fallbacks passed for the dates and strings are DefaultDate and
 * empty text.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class JobStipend : IMsgEncodable, IDateRange
	{
		public DateTime StartDate { get; set; }
		/// <summary>
		/// The two find strings exist only in memory; neither MsgEncode nor MsgDecode reads or
		/// writes them.
		/// </summary>
		public string StartDateFindString { get; set; } = "";
		public DateTime EndDate { get; set; }
		public string EndDateFindString { get; set; } = "";
		public string ExtraPay { get; set; } = "";
		public string Parameter { get; set; } = "";
		public string UserID { get; set; }
		public DateTime? Timestamp { get; set; }

		public JobStipend()
		{
			Clear();
		}

		public void Clear()
		{
			StartDate = StandardValues.DefaultDate;
			EndDate = StandardValues.DefaultDate;
			StartDateFindString = "";
			EndDateFindString = "";
			ExtraPay = "";
			Parameter = "";
		}

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutValue("StartDate", StartDate);
			map.PutValue("EndDate", EndDate);
			map.PutValue("ExtraPay", ExtraPay);
			map.PutValue("Param", Parameter);
			map.PutNullableValue("UserID", UserID);
			map.PutValue("Timestamp", Timestamp);

			return map;
		}

		public void MsgDecode(MsgData data)
		{
			// Clear does not reset UserID or Timestamp, so their fallbacks are whatever this
			// instance held before the decode.
			Clear();

			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(GetType().Name);

			StartDate = map.GetValue("StartDate", StartDate);
			EndDate = map.GetValue("EndDate", EndDate);
			ExtraPay = map.GetValue("ExtraPay", ExtraPay);
			Parameter = map.GetValue("Param", Parameter);
			UserID = map.GetNullableValue("UserID", UserID);
			Timestamp = map.GetValue("Timestamp", Timestamp);
		}
	}
}
