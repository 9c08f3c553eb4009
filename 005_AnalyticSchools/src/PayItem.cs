/*
 * Holds one pay line of a payroll run and converts it to and from a MsgDataMap. A pay line is an
 * employee's base salary for a position, any named extra pays and a list of accounts. MsgDecode
 * clears the item and copies each scalar, using its current default as fallback. It then rebuilds
 * the extra-pay and account lists by passing each array entry to the child type's own MsgDecode.
 * MsgEncode mirrors this with nested arrays.
 */
using Analytic.Engine;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools
{
	public class PayItem : IMsgEncodable
	{
		public int				  ID { get; set; }
		/// <summary>
		/// Computed on each read as BaseSalary plus every extra pay's Amount, e.g. 2000 with extras
		/// of 150 and 50 gives 2200. It is not encoded and is separate from the stored
		/// ComputedTotalExtraPay.
		/// </summary>
		public decimal TotalAmount => BaseSalary + ExtraPays.Sum(x => x.Amount);
		public int				  PayrollRunID { get; set; }
		public decimal?			  FullYearBaseSalary { get; set; }
		public decimal			  YtdBaseSalary { get; set; }
		public decimal			  BaseSalary { get; set; }
		public int				  EmpID { get; set; }
		public int				  PositionID { get; set; }
		public string			  LastName { get; set; } = "";
		public string			  FirstName { get; set; } = "";
		public string			  PositionDefinition { get; set; } = "";
		public string			  PositionClassification { get; set; } = "";
		public string			  PayPeriodSet { get; set; } = "";
		public DateRange		  PayPeriodDates { get; set; } = new DateRange();
		public string			  ComputeInfo { get; set; } = "";
		public decimal			  ComputedTotalExtraPay { get; set; }
		public decimal?			  ComputedFullYearTotalExtraPay { get; set; }
		public decimal			  ComputedYtdTotalExtraPay { get; set; }
		public List<PayItemExtraPay> ExtraPays { get; set; } = new List<PayItemExtraPay>();
		public List<PayItemAccount> Accounts { get; set; } = new List<PayItemAccount>();

		/// <summary>
		/// Clear is virtual, so a derived override runs from here before the derived constructor
		/// body.
		/// </summary>
		public					  PayItem()
		{
			Clear();
		}
		public					  PayItem(MsgData data)
		{
			MsgDecode(data);
		}

		/// <summary>
		/// ExtraPays and Accounts are emptied in place, so a list assigned from outside is emptied
		/// for its other holders too; PayPeriodDates gets a new instance.
		/// </summary>
		public virtual void		  Clear()
		{
			ID = 0;
			PayrollRunID = 0;
			BaseSalary = 0;
			FullYearBaseSalary = null;
			YtdBaseSalary = 0;
			EmpID = 0;
			PositionID = 0;
			LastName = "";
			FirstName = "";
			PositionDefinition = "";
			PositionClassification = "";
			ComputeInfo = "";
			ComputedTotalExtraPay = 0;
			ComputedFullYearTotalExtraPay = null;
			ComputedYtdTotalExtraPay = 0;
			PayPeriodSet = "";
			PayPeriodDates = new DateRange();
			ExtraPays.Clear();
			Accounts.Clear();
		}
		public MsgData			  MsgEncode()
		{
			MsgDataMap            map = new MsgDataMap();

			// The ID travels under the key "PayItemID", which MsgDecode reads back into ID.
			map.PutValue("PayItemID", ID);
			map.PutValue("PayrollRunID", PayrollRunID);
			map.PutValue("FullYearBaseSalary", FullYearBaseSalary);
			map.PutValue("YtdBaseSalary", YtdBaseSalary);
			map.PutValue("BaseSalary", BaseSalary);
			map.PutValue("ComputeInfo", ComputeInfo);
			map.PutValue("EmpID", EmpID);
			map.PutValue("PositionID", PositionID);
			map.PutValue("PositionDefinition", PositionDefinition);
			map.PutValue("PositionClassification", PositionClassification);
			map.PutValue("LastName", LastName);
			map.PutValue("FirstName", FirstName);
			map.PutValue("ComputedTotalExtraPay", ComputedTotalExtraPay);
			map.PutValue("ComputedFullYearTotalExtraPay", ComputedFullYearTotalExtraPay);
			map.PutValue("ComputedYtdTotalExtraPay", ComputedYtdTotalExtraPay);
			map.PutValue("PayPeriodSet", PayPeriodSet);
			map.PutItem("PayPeriodDates", PayPeriodDates.MsgEncode());

			MsgDataArray extraPayArray = new MsgDataArray();

			foreach (var extraPay in ExtraPays)
			{
				extraPayArray.AddItem(extraPay.MsgEncode());
			}
			map.PutItem("ExtraPayArray", extraPayArray);

			var acctArray = new MsgDataArray();

			foreach (var account in Accounts)
			{
				acctArray.AddItem(account.MsgEncode());
			}
			map.PutItem("AccountArray", acctArray);

			return map;
		}
		public void				  MsgDecode(MsgData data)
		{
			Clear();
			// Clear runs before this type check, so a non-map input throws only after the item has
			// been reset.
			if (!(data is MsgDataMap map))
			{
				throw new MsgDataTypeException(GetType().Name);
			}
			ID = map.GetValue("PayItemID", ID);
			PayrollRunID = map.GetValue("PayrollRunID", PayrollRunID);
			FullYearBaseSalary = map.GetValue("FullYearBaseSalary", FullYearBaseSalary);
			YtdBaseSalary = map.GetValue("YtdBaseSalary", YtdBaseSalary);
			BaseSalary = map.GetValue("BaseSalary", BaseSalary);
			ComputeInfo = map.GetValue("ComputeInfo", ComputeInfo);
			EmpID = map.GetValue("EmpID", EmpID);
			PositionID = map.GetValue("PositionID", PositionID);
			PositionDefinition = map.GetValue("PositionDefinition", PositionDefinition);
			PositionClassification = map.GetValue("PositionClassification", PositionClassification);
			LastName = map.GetValue("LastName", LastName);
			FirstName = map.GetValue("FirstName", FirstName);
			ComputedTotalExtraPay = map.GetValue("ComputedTotalExtraPay", ComputedTotalExtraPay);
			ComputedFullYearTotalExtraPay = map.GetValue("ComputedFullYearTotalExtraPay", ComputedFullYearTotalExtraPay);
			ComputedYtdTotalExtraPay = map.GetValue("ComputedYtdTotalExtraPay", ComputedYtdTotalExtraPay);
			PayPeriodSet = map.GetValue("PayPeriodSet", PayPeriodSet);
			// Decodes into the DateRange that Clear has just created.
			map.DecodeObject("PayPeriodDates", PayPeriodDates);

			// A missing array leaves the list empty from Clear; entries are appended in array
			// order.
			MsgDataArray extraPayArray = map.GetArray("ExtraPayArray");
			if (extraPayArray != null)
			{
				foreach (var extraPayData in extraPayArray)
				{
					var extraPay = new PayItemExtraPay();

					extraPay.MsgDecode(extraPayData);
					ExtraPays.Add(extraPay);
				}
			}

			var acctArray = map.GetArray("AccountArray");

			if (acctArray != null)
			{
				foreach (var acctData in acctArray)
				{
					var acct = new PayItemAccount();

					acct.MsgDecode(acctData);
					Accounts.Add(acct);
				}
			}
		}

		/// <summary>
		/// Returns the first extra pay whose name matches ignoring case, or null; "Stipend" matches
		/// "STIPEND", and with duplicate names only the first is found.
		/// </summary>
		public PayItemExtraPay	  GetExtraPay(string name)
		{
			foreach (var e in ExtraPays)
			{
				if (string.Compare(e.ExtraPayName, name, true) == 0)
					return e;
			}
			return null;
		}
	}
}
