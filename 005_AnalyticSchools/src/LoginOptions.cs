/*
 * Holds login settings: an IP-range check flag, a password expiry in days and a list of IPRange.
 * It converts them to and from a MsgDataMap, with the ranges nested as an array of FromIP/ToIP
 * maps.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class LoginOptions : IMsgEncodable
	{
		public bool CheckIPRanges { get; set; }
		public int PasswordExpirationDays { get; set; }

		public List<IPRange> IPRanges { get; set; } = new List<IPRange>();

		public LoginOptions()
		{
			Clear();
		}

		public void Clear()
		{
			CheckIPRanges = false;
			PasswordExpirationDays = 0;
			IPRanges.Clear();
		}

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutValue("CheckIPRanges", CheckIPRanges);
			map.PutValue("PasswordExpirationDays", PasswordExpirationDays);

			MsgDataArray array = new MsgDataArray();
			foreach (var item in IPRanges)
			{
				MsgDataMap item2 = new MsgDataMap();
				item2.PutValue("FromIP", item.FromIP);
				item2.PutValue("ToIP", item.ToIP);
				array.AddItem(item2);
			}

			map.PutItem("IPArray", array);

			return map;
		}

		public void MsgDecode(MsgData data)
		{
			// Clearing first empties IPRanges, so decoding into a reused object replaces the
			// ranges instead of appending to them.
			Clear();

			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(GetType().Name);

			CheckIPRanges = map.GetValue("CheckIPRanges", CheckIPRanges);
			PasswordExpirationDays = map.GetValue("PasswordExpirationDays", PasswordExpirationDays);

			MsgDataArray array = map.GetArray("IPArray");
			if (array != null)
			{
				// The foreach casts each array element to MsgDataMap, so an element of another
				// kind throws InvalidCastException.
				foreach (MsgDataMap item2 in array)
				{
					string fromIP = "0.0.0.0";
					string toIP = "0.0.0.0";

					fromIP = item2.GetValue("FromIP", fromIP);
					toIP = item2.GetValue("ToIP", toIP);

					IPRange ipr = new IPRange()
					{
						FromIP = fromIP,
						ToIP = toIP,
					};

					IPRanges.Add(ipr);
				}
			}
		}
	}
}
