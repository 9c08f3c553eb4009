/*
 * Holds one employee's paycheck for a pay period and payroll run. It carries the pay items behind
 * it, benefit and deduction lines, district benefit amounts and stored totals, and the net amount
 * is derived from those totals. CopyFrom builds new lists for every collection.
 */
using Analytic.Engine;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools
{
	public class Paycheck : MsgSerializingObject
	{
		public int				  ID { get; set; }
		public int				  EmpID { get; set; }
		public int				  PayPeriodID { get; set; }
		public int				  PayrollRunID { get; set; }
		public string			  LastName { get; set; } = "";
		public string			  FirstName { get; set; } = "";
		public List<PayItem>	  PayItems { get; set; } = new List<PayItem>();
		public List<PaycheckBenefit> Benefits { get; set; } = new List<PaycheckBenefit>();
		public List<ComputedDeduction> Deductions { get; set; } = new List<ComputedDeduction>();
		public List<PaycheckBenefit> DistrictBenefitAmounts { get; set; } = new List<PaycheckBenefit>();

		public decimal			  TotalBaseSalary { get; set; }
		public decimal			  ComputedTotalSalary { get; set; }
		public decimal			  ComputedTotalBenefitCosts { get; set; }
		public decimal			  ComputedTotalDeductions { get; set; }
		/// <summary>
		/// Derived on each read and never stored: 3000 salary, 400 benefit costs and 250 deductions
		/// give 2350.
		/// </summary>
		public decimal			  ComputedFinalAmount => ComputedTotalSalary - ComputedTotalBenefitCosts - ComputedTotalDeductions;

		public					  Paycheck()
		{
		}
		public					  Paycheck(MsgData data)
		{
			// Fills the new paycheck through the inherited MsgDecode.
			base.MsgDecode(data);
		}

		public override string	  ToString()
		{
			return $"Emp {EmpID} ({LastName}, {FirstName}), Pay {ComputedTotalSalary}";
		}

		public override void	  CopyFrom(object o)
		{
			var payCheck = (Paycheck)o;

			ID = payCheck.ID;
			EmpID = payCheck.EmpID;
			PayPeriodID = payCheck.PayPeriodID;
			PayrollRunID = payCheck.PayrollRunID;
			LastName = payCheck.LastName;
			FirstName = payCheck.FirstName;
			TotalBaseSalary = payCheck.TotalBaseSalary;
			ComputedTotalSalary = payCheck.ComputedTotalSalary;
			ComputedTotalBenefitCosts = payCheck.ComputedTotalBenefitCosts;
			ComputedTotalDeductions = payCheck.ComputedTotalDeductions;
			// Each list is rebuilt from Clone results into a new List, so the copy never shares a
			// list object with the source.
			PayItems = new List<PayItem>(from x in payCheck.PayItems select x.Clone<PayItem>());
			Benefits = new List<PaycheckBenefit>(from x in payCheck.Benefits select x.Clone<PaycheckBenefit>());
			Deductions = new List<ComputedDeduction>(from x in payCheck.Deductions select x.Clone<ComputedDeduction>());
			DistrictBenefitAmounts = new List<PaycheckBenefit>(from x in payCheck.DistrictBenefitAmounts select x.Clone<PaycheckBenefit>());
		}
	}
}
