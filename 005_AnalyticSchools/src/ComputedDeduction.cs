/*
 * Holds one named deduction amount tied to a paycheck, with member-by-member copying and a "name,
 * amount" text form.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ComputedDeduction : MsgSerializingObject
    {
        public int      ID { get; set; }
        public int      PaycheckID { get; set; }
        public string   DeductionName { get; set; } = "";
        public decimal  Amount { get; set; }

        public override void CopyFrom(Object other)
        {
            // The cast throws InvalidCastException when other is not a ComputedDeduction.
            ComputedDeduction source = (ComputedDeduction) other;

            ID = source.ID;
            PaycheckID = source.PaycheckID;
            DeductionName = source.DeductionName;
            Amount = source.Amount;
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}", DeductionName, Amount);
        }
    }
}
