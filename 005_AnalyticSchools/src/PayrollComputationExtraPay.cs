/*
 * Holds a named series of extra-pay amounts and converts it to and from a MsgDataMap, sending the
 * decimals as an array of strings.
 */
using System.Collections.Generic;
using Analytic.Engine;
using System.Linq;

namespace Analytic.Schools
{
    public class PayrollComputationExtraPay : IMsgEncodable
    {
        private string _name = "";
        private decimal[] _amounts = new decimal[0];

        public string Name
        {
            get => _name;
            set => _name = value;
        }
        public decimal[] Amounts
        {
            get => _amounts;
            set => _amounts = value;
        }

        public void Clear()
        {
            Name = "";
            Amounts = new decimal[0];
        }

        public MsgData MsgEncode()
        {
            var contents = new MsgDataMap();
            contents.PutValue("ExtraPayName", Name);
            // decimal.ToString here and decimal.TryParse in MsgDecode both use the current
            // culture, so both sides need compatible culture settings for amounts to survive.
            contents.PutItem("AmountArray", Amounts.Select(x => x.ToString()).MsgEncode());
            return contents;
        }

        public void MsgDecode(MsgData data)
        {
            var contents = data as MsgDataMap;
            if (contents == null)
                throw new MsgDataTypeException(GetType().Name);

            contents.GetValue("ExtraPayName", ref _name);
            // If AmountArray is absent, the previous amounts stay in place. An entry that fails to
            // parse becomes 0 instead of throwing, so "abc" as the third string yields 0 at index
            // 2.
            if (contents.ContainsKey("AmountArray"))
            {
                var amountStrings = new List<string>();
                amountStrings.MsgDecode(contents.GetItem("AmountArray"));
                _amounts = new decimal[amountStrings.Count];
                for (int i = 0; i < amountStrings.Count; i++)
                {
                    decimal.TryParse(amountStrings[i], out var d);
                    _amounts[i] = d;
                }
            }
        }
    }
}
