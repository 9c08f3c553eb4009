/*
 * Holds one account line of an indirect cost worksheet, with its direct amount, indirect amount
 * and percent, and converts it to and from a MsgDataMap using the same four keys in both
 * directions.
 */
using Analytic.Engine;

namespace Analytic.Schools {
    public class IndirectCostRow {

       
        public string Account { get; set; } = "";

        public decimal DirectAmount { get; set; } = decimal.Zero;

        public decimal IndirectAmount { get; set; } = decimal.Zero;

        public decimal Percent { get; set; } = decimal.Zero;

        public void Clear() {
            Account = "";
            DirectAmount = decimal.Zero;
            IndirectAmount = decimal.Zero;
            Percent = decimal.Zero;
        }

        public MsgData MsgEncodeData() {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("Account", Account);
            map.PutValue("DirectAmount", DirectAmount);
            map.PutValue("IndirectAmount", IndirectAmount);
            map.PutValue("Percent", Percent);

            return map;
        }

        public void MsgDecodeData(MsgData data) {
            // Clearing first means any key missing from the map leaves an empty account and zero
            // amounts instead of values from an earlier decode; data that is not a map throws.
            Clear();

            var map = data as MsgDataMap;
            if (map == null) {
                throw new MsgDataTypeException(this.GetType().Name);
            }

            
            this.Account = map.GetValue("Account", this.Account);
            this.DirectAmount = map.GetValue("DirectAmount", this.DirectAmount);
            this.IndirectAmount = map.GetValue("IndirectAmount", this.IndirectAmount);
            this.Percent = map.GetValue("Percent", this.Percent);

        }


    }
}
