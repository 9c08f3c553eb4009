/*
 * A single rate as an ID and value pair, both kept as text and encoded under the keys ID and
 * Value.
 */
using System.Collections.Generic;
using Analytic;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class RateItem : IMsgEncodable
	{
		public string RateID { get; set; } = "";

		public string RateValue { get; set; } = "";

		public RateItem()
		{
		}

		public RateItem(string rateID, string rateValue)
		{
			this.RateID = rateID;
			this.RateValue = rateValue;
		}

		public override string ToString()
		{
            // Prints the pair in braces: RateID "A1" and RateValue "0.5" give "{A1, 0.5}".
            return $"{{{this.RateID}, {this.RateValue}}}";
        }

		public Analytic.Engine.MsgData MsgEncode()
		{
            var msgDataMap = new Analytic.Engine.MsgDataMap(new Dictionary<string, object>
            {
                ["ID"] = (object)this.RateID,
                ["Value"] = (object)this.RateValue
            });
			return msgDataMap;
		}

		public void MsgDecode(Analytic.Engine.MsgData data)
		{
			// Both fields are reset before the type check, so any non-map input quietly yields an
			// empty pair instead of throwing.
			this.RateID = "";
			this.RateValue = "";
			if (!(data is Analytic.Engine.MsgDataMap msgDataMap))
				return;
			this.RateID = msgDataMap.GetValue("ID", this.RateID);
			this.RateValue = msgDataMap.GetValue("Value", this.RateValue);
		}
	}
}
