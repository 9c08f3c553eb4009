/*
 * Models an inclusive date span whose endpoints can be checked, clamped to a fiscal year, tested
 * for overlap, intersected, joined, and encoded to or decoded from a keyed message map. A range
 * counts as valid only while StartDate is not after EndDate, and Intersect, Join and Overlaps all
 * test that first. MergeDateRanges sorts a collection and reduces it with Overlaps and Join into
 * non-overlapping spans. Equals and GetHashCode use the same four properties, so equal ranges hash
 * alike.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    [DebuggerDisplay("{StartDate}-{EndDate}")]
    public class DateRange : IMsgEncodable, ICloneable
    {
        public DateRangeOption DateOption { get; set; }

        public bool IgnoreFiscalYear { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// Both ends are counted, so 1 Jan to 3 Jan gives a difference of 2 days plus 1, which is
        /// 3. An invalid range gives 0 rather than a negative count.
        /// </summary>
        public int DayCount
        {
            get
            {
                if (IsValid)
                    return (EndDate - StartDate).Days + 1;
                return 0;
            }
        }

        public bool IsValid
        {
            get { return StartDate <= EndDate; }
        }

        //
		// Constructors
		//
        public DateRange()
        {
            Clear();
        }

        public DateRange(DateRange dates)
        {
            StartDate = dates.StartDate;
            EndDate = dates.EndDate;
            DateOption = dates.DateOption;
            IgnoreFiscalYear = dates.IgnoreFiscalYear;
        }

        /// <summary>
        /// This constructor does not call Clear, so DateOption and IgnoreFiscalYear keep their type
        /// defaults.
        /// </summary>
        public DateRange(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        public override bool Equals(object obj)
        {
            var other = obj as DateRange;
            if (other == null)
                return false;

            return DateOption == other.DateOption &&
                   IgnoreFiscalYear == other.IgnoreFiscalYear &&
                   StartDate == other.StartDate && EndDate == other.EndDate;
        }

        /// <summary>
        /// The copy carries only StartDate and EndDate, through the two-date constructor.
        /// </summary>
        public object Clone()
        {
            return new DateRange(StartDate, EndDate);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 13;
                hashCode = (hashCode*397) ^ (StartDate.GetHashCode());
                hashCode = (hashCode*397) ^ (EndDate.GetHashCode());
                hashCode = (hashCode*397) ^ (DateOption.GetHashCode());
                hashCode = (hashCode*397) ^ (IgnoreFiscalYear.GetHashCode());
                return hashCode;
            }
        }

        public override string ToString()
        {
            return StartDate.ToString("d") + " to " + EndDate.ToString("d");
        }

        /// <summary>
        /// Each endpoint is clamped on its own. A range lying wholly before the fiscal year
        /// collapses to the single day minDate, and one wholly after it collapses to maxDate.
        /// </summary>
        public void ConstrainFiscalYear(DateTime fiscalYearDate)
        {
            DateTime minDate = DateUtilities.FiscalYearStart(fiscalYearDate);
            DateTime maxDate = DateUtilities.FiscalYearEnd(fiscalYearDate);
            if (StartDate < minDate)
                StartDate = minDate;
            if (EndDate < minDate)
                EndDate = minDate;
            if (StartDate > maxDate)
                StartDate = maxDate;
            if (EndDate > maxDate)
                EndDate = maxDate;
        }

        public bool ContainsDate(DateTime date)
        {
            return date >= StartDate && date <= EndDate;
        }

        public DateRange Intersect(DateRange dates)
        {
            // Either input being invalid yields the fixed range from StandardValues.DefaultMaxDate
            // to StandardValues.DefaultDate.
            if (!IsValid || !dates.IsValid)
            {
                return new DateRange(StandardValues.DefaultMaxDate, StandardValues.DefaultDate);
            }

            // Disjoint inputs give a later start than end, so the result is invalid. For example,
            // 1–5 Jan with 10–12 Jan gives 10 Jan to 5 Jan.
            DateTime newMin = DateUtilities.Max(StartDate, dates.StartDate);
            DateTime newMax = DateUtilities.Min(EndDate, dates.EndDate);
            return new DateRange(newMin, newMax);
        }

        public DateRange Join(DateRange dates)
        {
            if (!IsValid || !dates.IsValid)
            {
                return new DateRange(StandardValues.DefaultMaxDate, StandardValues.DefaultDate);
            }

            // The result spans both inputs even when they don't touch, so any gap between them is
            // included.
            return new DateRange(DateUtilities.Min(StartDate, dates.StartDate), DateUtilities.Max(EndDate, dates.EndDate));
        }

        public void Clear()
        {
            StartDate = StandardValues.MinDate;
            EndDate = StandardValues.DefaultMaxDate;
            DateOption = DateRangeOption.All;
            IgnoreFiscalYear = false;
        }

        public virtual MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("StartDate", StartDate);
            map.PutValue("EndDate", EndDate);
            map.PutValue("Option", (int)DateOption);
            map.PutValue("IgnoreFiscalYear", IgnoreFiscalYear);
            return map;
        }

        public virtual void MsgDecode(MsgData data)
        {
            // Reset first, so keys missing from the map keep the values set by Clear.
            Clear();
            MsgDataMap map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            StartDate = map.GetValue("StartDate", StartDate);
            EndDate = map.GetValue("EndDate", EndDate);
            // Only a present "Option" key overwrites the All option that Clear set.
            if (map.ContainsKey("Option"))
            {
                DateOption = (DateRangeOption)map.GetInt32("Option", 0);
            }
            IgnoreFiscalYear = map.GetValue("IgnoreFiscalYear", IgnoreFiscalYear);
        }

        public bool Overlaps(DateRange range)
        {
            if (!range.IsValid || !IsValid)
                return false;

            // The boundaries are inclusive, so ranges that share one day overlap.
            return range.StartDate <= EndDate && range.EndDate >= StartDate;
        }

        public static IEnumerable<DateRange> MergeDateRanges(IEnumerable<DateRange> dates)
        {
            // Sorting by start and then end makes each range comparable only with the last merged
            // entry.
            dates = from d in dates
                    orderby d.StartDate, d.EndDate
                    select d;
            var mergedDates = new List<DateRange>();
            // For example, 1–5 Jan, 3–8 Jan and 9–10 Jan merge into 1–10 Jan. The first two
            // overlap and are joined, and the third starts the day after 8 Jan. Entries that are
            // never merged stay the caller's own instances.
            foreach (DateRange date in dates)
            {
                if (mergedDates.Count() == 0)
                { // add it to result list
                    mergedDates.Add(date);
                }
                else if (date.Overlaps(mergedDates.Last()))
                {
                    // join it to the last entry in results
                    mergedDates[mergedDates.Count() - 1] = date.Join(mergedDates.Last());
                }
                else if (date.StartDate == mergedDates.Last().EndDate.AddDays(1))
                {
                    // join it to the last entry in results
                    mergedDates[mergedDates.Count() - 1] = new DateRange(mergedDates.Last().StartDate, date.EndDate);
                }
                else
                {
                    // create a new entry in results
                    mergedDates.Add(date);
                }
            }
            return mergedDates;
        }
    }
}
