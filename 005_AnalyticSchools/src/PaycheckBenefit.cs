/*
 * Records one benefit amount on a paycheck, with its name, type, account and order index. CopyFrom
 * copies all six properties and throws InvalidCastException for an argument of another type.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
	public class PaycheckBenefit : MsgSerializingObject
	{
		public int PaycheckID { get; set; }
		public string BenefitName { get; set; } = "";
		public string BenefitType { get; set; } = "";
		public decimal Amount { get; set; }
		public int OrderIndex { get; set; }
		public string Account { get; set; } = "";

		public PaycheckBenefit()
		{
		}

		public override void CopyFrom(object o)
		{
			var paycheckBenefit = (PaycheckBenefit)o;

			PaycheckID = paycheckBenefit.PaycheckID;
			BenefitName = paycheckBenefit.BenefitName;
			Amount = paycheckBenefit.Amount;
			OrderIndex = paycheckBenefit.OrderIndex;
			this.BenefitType = paycheckBenefit.BenefitType;
			this.Account = paycheckBenefit.Account;
		}
	}
}
