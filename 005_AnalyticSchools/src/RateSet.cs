/*
 * Holds a dated set of rate items for one formula, together with expense and liability object
 * codes. Dates is the single source for the start and end, and the two date properties rebuild it
 * on each set. Equality and hashing ignore ID. The encoded form flattens the rates into two
 * parallel '|'-separated strings, which MsgDecode splits back apart and pairs by position.
 */
using System;
using System.Collections.Generic;
using Analytic;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class RateSet : IMsgEncodable, IDateRange
	{
		public int ID { get; set; }

		public int FormulaID { get; set; }

		public DateRange Dates { get; set; } = new DateRange();

        public DateTime StartDate
        {
            get => this.Dates.StartDate;
            // Builds a new range from the new start and the current end rather than changing the
            // existing range.
            set => this.Dates = new DateRange(value, this.Dates.EndDate);
        }

        public DateTime EndDate
        {
            get => this.Dates.EndDate;
            set => this.Dates = new DateRange(this.Dates.StartDate, value);
        }

		public string ExpenseObject { get; set; } = "";

		public string LiabilityObject { get; set; } = "";

		public List<RateItem> Rates { get; set; } = new List<RateItem>();

		public RateSet() => this.Clear();

		/// <summary>
		/// Leaves ID and FormulaID untouched; only the dates, object codes and rates are reset.
		/// </summary>
		public virtual void Clear()
		{
			this.Dates = new DateRange();
			this.ExpenseObject = "";
			this.LiabilityObject = "";
			this.Rates.Clear();
		}

		public override bool Equals(object obj)
		{
			if (!(obj is RateSet rateSet))
				return false;
			// ID is not compared, so two sets that differ only in ID are equal. Rates must match
			// in the same order.
			if (rateSet.FormulaID != this.FormulaID || !rateSet.Dates.Equals((object)this.Dates) || rateSet.ExpenseObject != this.ExpenseObject || rateSet.LiabilityObject != this.LiabilityObject || rateSet.Rates.Count != this.Rates.Count)
				return false;
			for (int index = 0; index < this.Rates.Count; ++index)
			{
				if (this.Rates[index].RateID != rateSet.Rates[index].RateID || this.Rates[index].RateValue != rateSet.Rates[index].RateValue)
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hashCode = 13;
			// Uses only the rate count, not the rates themselves. Equal sets still get equal
			// hashes, because Equals requires equal counts.
			return ((((397 * hashCode ^ this.FormulaID.GetHashCode()) * 397 ^ this.Dates.GetHashCode()) * 397 ^ this.ExpenseObject.GetHashCode()) * 397 ^ this.LiabilityObject.GetHashCode()) * 397 ^ this.Rates.Count.GetHashCode();
		}

		public RateSet Clone()
		{
			// ID is not copied, so the clone keeps the default ID 0. Dates is copied through the
			// DateRange copy constructor, and each RateItem is rebuilt.
			RateSet rateSet = new RateSet()
			{
				Dates = new DateRange(this.Dates),
				FormulaID = this.FormulaID,
				ExpenseObject = this.ExpenseObject,
				LiabilityObject = this.LiabilityObject
			};
			foreach (RateItem rate in this.Rates)
			{
				RateItem rateItem = new RateItem()
				{
					RateID = rate.RateID,
					RateValue = rate.RateValue
				};
				rateSet.Rates.Add(rateItem);
			}
			return rateSet;
		}

		public Analytic.Engine.MsgData MsgEncode()
		{
			Analytic.Engine.MsgDataMap msgDataMap = new Analytic.Engine.MsgDataMap();
			msgDataMap.PutValue("ID", this.ID);
			msgDataMap.PutValue("FormulaID", this.FormulaID);
			msgDataMap.PutValue("StartDate", this.Dates.StartDate);
			msgDataMap.PutValue("EndDate", this.Dates.EndDate);
			msgDataMap.PutValue("ExpenseObject", this.ExpenseObject);
			msgDataMap.PutValue("LiabilityObject", this.LiabilityObject);
			// These are parallel lists: index i of the IDs and of the values forms one RateItem. A
			// '|' inside an ID or value would shift every later pair on decode.
			List<string> stringList1 = new List<string>();
			List<string> stringList2 = new List<string>();
			foreach (RateItem rate in this.Rates)
			{
				stringList1.Add(rate.RateID);
				stringList2.Add(rate.RateValue);
			}
			msgDataMap.PutValue("RateIDs", stringList1.ToString("|"));
			msgDataMap.PutValue("RateValues", stringList2.ToString("|"));
			return msgDataMap;
		}

		public void MsgDecode(Analytic.Engine.MsgData data)
		{
			this.Clear();
			if (!(data is Analytic.Engine.MsgDataMap msgDataMap))
				throw new Analytic.Engine.MsgDataTypeException(this.GetType().Name);
			this.ID = msgDataMap.GetValue("ID", this.ID);
			this.FormulaID = msgDataMap.GetValue("FormulaID", this.FormulaID);
			DateTime defaultDate = StandardValues.DefaultDate;
			DateTime defaultMaxDate = StandardValues.DefaultMaxDate;
			DateTime dateTime1 = msgDataMap.GetValue("StartDate", defaultDate);
			DateTime dateTime2 = msgDataMap.GetValue("EndDate", defaultMaxDate);
			this.Dates = new DateRange(dateTime1, dateTime2);
			this.ExpenseObject = msgDataMap.GetValue("ExpenseObject", this.ExpenseObject);
			this.LiabilityObject = msgDataMap.GetValue("LiabilityObject", this.LiabilityObject);
			// If either key is missing, or both strings are empty, Rates stays empty.
			if (!msgDataMap.ContainsKey("RateIDs") || !msgDataMap.ContainsKey("RateValues"))
				return;
			string s1 = msgDataMap.GetString("RateIDs", "");
			string s2 = msgDataMap.GetString("RateValues", "");
			if (s1.Length == 0 && s2.Length == 0)
				return;
			string[] strArray1 = s1.Split('|');
			string[] strArray2 = s2.Split('|');
			// Counts that differ discard all rates. One empty side still splits into one empty
			// entry: IDs "A" with values "" give a single item A with an empty value, while IDs
			// "A|B" with values "1" give none.
			if (strArray1.Length != strArray2.Length)
				return;
            for (int index = 0; index < strArray1.Length; ++index)
            {
                RateItem rateItem = new RateItem()
                {
                    RateID = strArray1[index],
                    RateValue = strArray2[index]
                };
                this.Rates.Add(rateItem);
            }
        }
	}
}
