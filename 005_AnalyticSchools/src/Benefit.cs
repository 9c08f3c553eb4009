/*
 * Models a named benefit with its vendor, type text, insurance plan, coverage start month and a
 * list of dated rate sets, and converts it to and from a MsgDataMap. MsgDecode resets through
 * Clear, reads each scalar key, rebuilds RateSets from RateSetArray and then passes them to
 * DateUtilities.PrepareDateItems. Clone reuses that round trip. GetRateSet picks the rate set
 * whose dates cover a given day.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Analytic.Engine;

namespace Analytic.Schools
{
	public class Benefit : IMsgEncodable
	{
		public string Name { get; set; } = "";

		public string Description { get; set; } = "";

		public int VendorID { get; set; }

		public string VendorName { get; set; } = "";

		public string TypeString { get; set; } = "";

		public string InsurancePlan { get; set; } = "";

		public int CoverageStartMonth { get; set; }

		/// <summary>
		/// Zero yields 0; any other month m yields (m + 5) % 12. So the default of 7 gives (7+5)%12
		/// = 0, 1 gives 6 and 12 gives 5, which means months 0 and 7 share offset 0.
		/// </summary>
		public int CoverageStartMonthOffset
		{
			get { return (this.CoverageStartMonth == 0) ? 0 : (this.CoverageStartMonth + 5) % 12; }
		}

		public DateTime InactiveDate { get; set; }

		public DateTime Timestamp { get; set; }

		public string UserID { get; set; } = "";

		public List<RateSet> RateSets { get; set; } = new List<RateSet>();

		public Benefit()
		{
			this.Clear();
		}

		public Benefit(MsgData data)
		{
			this.MsgDecode(data);
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Copies by an encode/decode round trip, so only what MsgEncode writes reaches the copy.
		/// </summary>
		public Benefit Clone()
		{
			Benefit benefit = new Benefit();
			benefit.MsgDecode(this.MsgEncode());
			return benefit;
		}

		public BenefitType GeneralType
		{
			get
			{
				// Only the exact empty string gives None. "retirement" and "statutory" match
				// without regard to case, and any other non-empty text, even an unknown one,
				// counts as HealthAndWelfare.
				if (this.TypeString == "")
					return BenefitType.None;
				else if (this.TypeString.EqualsNoCase("retirement"))
					return BenefitType.Retirement;
				else if (this.TypeString.EqualsNoCase("statutory"))
					return BenefitType.Statutory;
				else
					return BenefitType.HealthAndWelfare;
			}
		}

		public void Clear()
		{
			this.Name = "";
			this.Description = "";
			this.VendorID = 0;
			this.VendorName = "";
			this.TypeString = "";
			this.InsurancePlan = "";
			// The reset coverage month is 7, not 0, so a benefit decoded without
			// StartCoverageMonth gets month 7 and offset 0.
			this.CoverageStartMonth = 7;
			this.InactiveDate = StandardValues.DefaultMaxDate;
			this.Timestamp = StandardValues.DefaultDate;
			this.UserID = "";
			this.RateSets.Clear();
		}

		//
		// IMsgEncodable
		//

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();
			map.PutValue("Name", this.Name);
			map.PutValue("Description", this.Description);
			map.PutValue("Type", this.TypeString);
			map.PutValue("InsurancePlan", this.InsurancePlan);
			map.PutValue("InactiveDate", this.InactiveDate);
			// CoverageStartMonth is stored under the key StartCoverageMonth, which MsgDecode reads
			// back.
			map.PutValue("StartCoverageMonth", this.CoverageStartMonth);
			map.PutValue("VendorID", this.VendorID);
			map.PutValue("VendorName", this.VendorName);
			map.PutValue("Timestamp", this.Timestamp);
			map.PutValue("UserID", this.UserID);
			var array = new MsgDataArray();
			foreach (RateSet rateSet in this.RateSets)
			{
				array.AddItem(rateSet.MsgEncode());
			}
			map.PutItem("RateSetArray", array);
			return map;
		}

		public void MsgDecode(MsgData data)
		{
			this.Clear();

			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(this.GetType().Name);

			this.Name = map.GetValue("Name", this.Name);
			this.Description = map.GetValue("Description", this.Description);
			this.TypeString = map.GetValue("Type", this.TypeString);
			this.InsurancePlan = map.GetValue("InsurancePlan", this.InsurancePlan);
			this.InactiveDate = map.GetValue("InactiveDate", this.InactiveDate);
			this.CoverageStartMonth = map.GetValue("StartCoverageMonth", this.CoverageStartMonth);
			this.VendorID = map.GetValue("VendorID", this.VendorID);
			this.VendorName = map.GetValue("VendorName", this.VendorName);
			this.Timestamp = map.GetValue("Timestamp", this.Timestamp);
			this.UserID = map.GetValue("UserID", this.UserID);
			this.RateSets.Clear();
			var array = map.GetArray("RateSetArray");
			if (array != null)
			{
				foreach (MsgData item in array)
				{
					var rateSet = new RateSet();
					rateSet.MsgDecode(item);
					this.RateSets.Add(rateSet);
				}
			}

			// Runs even when RateSetArray is absent, in which case the list is empty.
			DateUtilities.PrepareDateItems(this.RateSets);
		}

		public RateSet GetRateSet(DateTime date)
		{
			// Both ends of the range are inclusive. Returns null when no rate set covers the date,
			// and returns the first in list order when several do.
			return this.RateSets.FirstOrDefault(rs => rs.StartDate <= date && rs.EndDate >= date);
		}
	}
}
