/*
 * Holds one named extra pay within a pay item, with its period, full-year and year-to-date
 * amounts, and converts it to and from a MsgDataMap using the property names as keys.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
	public class PayItemExtraPay : IMsgEncodable
	{
		public int				  ID { get; set; }
		public int				  PayItemID { get; set; }
		public string			  ExtraPayName { get; set; } = "";
		public decimal			  Amount { get; set; }
		public decimal?			  FullYearAmount { get; set; }
		public decimal			  YtdAmount { get; set; }

		public					  PayItemExtraPay()
		{
			Clear();
		}
		public void				  Clear()
		{
			ID = 0;
			PayItemID = 0;
			ExtraPayName = "";
			Amount = 0;
			FullYearAmount = null;
			YtdAmount = 0;
		}
		public MsgData			  MsgEncode()
		{
			var map = new MsgDataMap();

			map.PutValue("ID", ID);
			map.PutValue("PayItemID", PayItemID);
			map.PutValue("ExtraPayName", ExtraPayName);
			map.PutValue("Amount", Amount);
			map.PutValue("FullYearAmount", FullYearAmount);
			map.PutValue("YtdAmount", YtdAmount);

			return map;
		}
		/// <summary>
		/// Clear runs first, so a missing key keeps its default, such as a null FullYearAmount; a
		/// non-map input throws MsgDataTypeException.
		/// </summary>
		public void				  MsgDecode(MsgData data)
		{
			Clear();
			if (!(data is MsgDataMap map))
				throw new MsgDataTypeException(GetType().Name);

			ID = map.GetValue("ID", ID);
			PayItemID = map.GetValue("PayItemID", PayItemID);
			ExtraPayName = map.GetValue("ExtraPayName", ExtraPayName);
			Amount = map.GetValue("Amount", Amount);
			FullYearAmount = map.GetValue("FullYearAmount", FullYearAmount);
			YtdAmount = map.GetValue("YtdAmount", YtdAmount);
		}
	}
}
