/*
 * Describes one account line of a pay item, with its pay type, retirement type, share of the pay
 * and FTE. IsBase is true when RetirementType equals "base" ignoring case, and CopyFrom copies all
 * seven stored properties.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
	public class PayItemAccount : MsgSerializingObject
	{
		public string Account { get; set; } = "";
		public string PayType { get; set; } = "";
		public string RetirementType { get; set; } = "";
		public string Description { get; set; } = "";
		public decimal Distribution { get; set; } = 1;
		public decimal Salary { get; set; }
		public decimal Fte { get; set; }
		public bool IsBase => string.Compare(RetirementType, "base", true) == 0;

		public PayItemAccount()
		{
		}

		public override void	  CopyFrom(object o)
		{
			var acct = (PayItemAccount)o;

			Account = acct.Account;
			PayType = acct.PayType;
			RetirementType = acct.RetirementType;
			Description = acct.Description;
			Distribution = acct.Distribution;
			Salary = acct.Salary;
			Fte = acct.Fte;
		}
	}
}
