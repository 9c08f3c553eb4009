/*
 * Models a benefit plan as a name, description and audit fields plus a list of dated periods. Each
 * period holds the benefits offered in it and a VacantHWBenefit string. BenefitPlan and its nested
 * DateItem each convert to and from a MsgDataMap, and decoding a plan builds every DateItem, which
 * in turn decodes its benefits through Benefit's own decoder. GetDateItemExact finds the period
 * that starts at a given date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Analytic.Engine;

namespace Analytic.Schools
{
	public class BenefitPlan : IMsgEncodable
	{
		public string Name { get; set; } = "";

		public string Description { get; set; } = "";

		public DateTime InactiveDate { get; set; }

		public DateTime Timestamp { get; set; }

		public string UserID { get; set; } = "";

		/// <summary>
		/// Filled in MsgDecode and passed to DateUtilities.PrepareDateItems only when DateItemArray
		/// is present.
		/// </summary>
		public List<DateItem> DateItems { get; set; } = new List<DateItem>();

		public BenefitPlan()
		{
			this.Clear();
		}

		public BenefitPlan(MsgData data)
		{
			this.MsgDecode(data);
		}

		public override string ToString()
		{
			return this.Name;
		}

		public void Clear()
		{
			this.Name = "";
			this.Description = "";
			this.UserID = "";

			this.InactiveDate = StandardValues.DefaultMaxDate;
			this.Timestamp = StandardValues.DefaultDate;

			this.DateItems.Clear();
		}

		//
		// IMsgEncodable
		//

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();
			map.PutValue("Name", this.Name);
			map.PutValue("Description", this.Description);
			map.PutValue("InactiveDate", this.InactiveDate);
			map.PutValue("UserID", this.UserID);
			map.PutValue("Timestamp", this.Timestamp);
			var array = new MsgDataArray();
			foreach (DateItem dateItem in this.DateItems)
			{
				array.AddItem(dateItem.MsgEncode());
			}
			map.PutItem("DateItemArray", array);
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
			this.InactiveDate = map.GetValue("InactiveDate", this.InactiveDate);
			this.UserID = map.GetValue("UserID", this.UserID);
			this.Timestamp = map.GetValue("Timestamp", this.Timestamp);
			var array = map.GetArray("DateItemArray");
			if (array != null)
			{
				foreach (MsgData item in array)
				{
					var dateItem = new DateItem();
					dateItem.MsgDecode(item);
					this.DateItems.Add(dateItem);
				}
				DateUtilities.PrepareDateItems(this.DateItems);
			}
		}

		// 
		// Getters
		//

		public DateItem GetDateItemExact(DateTime date)
		{
			// Matches StartDate exactly, time of day included. Returns null when no period starts
			// at that date.
			return this.DateItems.FirstOrDefault(x => x.StartDate == date);
		}

		//
		// Classes
		//

		public class BenefitItem
		{
			/// <summary>
			/// Written and read as a string; an absent Mandatory key decodes as the empty string.
			/// </summary>
			public string Mandatory = "";
			public Benefit Benefit = new Benefit();

			public override string ToString()
			{
				// Shows the benefit's Name through Benefit.ToString.
				return string.Format("{0}", this.Benefit);
			}
		}

		public class DateItem : IMsgEncodable, IDateRange
		{
			public DateTime StartDate { get; set; }

			public DateTime EndDate { get; set; }

			/// <summary>
			/// Builds a new DateRange from the current dates on every read.
			/// </summary>
			public DateRange Dates
			{
				get { return new DateRange(this.StartDate, this.EndDate); }
			}

			public List<BenefitItem> Benefits { get; set; } = new List<BenefitItem>();

			public string VacantHWBenefit { get; set; } = "";

			public DateItem()
			{
				this.Clear();
			}

			public override string ToString()
			{
				return this.StartDate.ToShortDateString() + "-" + this.EndDate.ToShortDateString();
			}

			public DateItem Clone()
			{
				// Copies through an encode/decode round trip.
				DateItem dateItem = new DateItem();
				dateItem.MsgDecode(this.MsgEncode());
				return dateItem;
			}

			/// <summary>
			/// EndDate is not reset here, so MsgDecode on a reused item keeps the old EndDate when
			/// the map has none.
			/// </summary>
			public void Clear()
			{
				this.StartDate = StandardValues.DefaultDate;
				this.VacantHWBenefit = "";
				this.Benefits.Clear();
			}

			//
			// IMsgEncodable
			//

			public MsgData MsgEncode()
			{
				MsgDataMap map = new MsgDataMap();
				// StartDate is stored under the key EffectiveDate, which MsgDecode reads back.
				map.PutValue("EffectiveDate", this.StartDate);
				map.PutValue("EndDate", this.EndDate);
				map.PutValue("VacantHWBenefit", this.VacantHWBenefit);
				var array = new MsgDataArray();
				foreach (BenefitItem bItem in this.Benefits)
				{
					MsgDataMap bMap = new MsgDataMap();
					bMap.PutValue("Mandatory", bItem.Mandatory);
					// Each benefit goes into its own sub-map, with the Benefit object nested
					// through its own encoding.
					bMap.EncodeObject("Benefit", bItem.Benefit);
					array.AddItem(bMap);
				}
				map.PutItem("BenefitArray", array);
				return map;
			}

			public void MsgDecode(MsgData data)
			{
				this.Clear();

				MsgDataMap map = data as MsgDataMap;
				if (map == null)
					throw new MsgDataTypeException(this.GetType().Name);

				this.StartDate = map.GetValue("EffectiveDate", this.StartDate);
				this.EndDate = map.GetValue("EndDate", this.EndDate);
				this.VacantHWBenefit = map.GetValue("VacantHWBenefit", this.VacantHWBenefit);
				var array = map.GetArray("BenefitArray");
				if (array != null)
				{
					// Cast throws InvalidCastException if any array element is not a MsgDataMap.
					foreach (MsgDataMap bMap in array.Cast<MsgDataMap>())
					{
						var benefitItem = new BenefitItem();
						benefitItem.Mandatory = bMap.GetString("Mandatory", "");
						// Passes the item's initial Benefit instance to DecodeObject.
						bMap.DecodeObject("Benefit", benefitItem.Benefit);
						this.Benefits.Add(benefitItem);
					}
				}
			}
		}
	}
}
