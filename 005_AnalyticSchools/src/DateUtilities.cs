/*
 * Static date helpers for a fiscal year that runs July to June, comparing ranges, display strings,
 * month and year counts, chaining ranges, and reading loosely typed times. The default date from
 * StandardValues stands for blank input when formatting and for failure when parsing.
 * PrepareDateItems is the only method that changes what it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    public static class DateUtilities
    {
        public static DateTime Min(DateTime a, DateTime b)
        {
            return a < b ? a : b;
        }

        public static DateTime Max(DateTime a, DateTime b)
        {
            return a > b ? a : b;
        }

        /// <summary>
        /// Months before July belong to the fiscal year that began the previous July. So 15 March
        /// 2024 gives 1 July 2023, and 15 August 2024 gives 1 July 2024.
        /// </summary>
        public static DateTime FiscalYearStart(DateTime date)
        {
            if (date.Month < 7) 
                return new DateTime(date.Year - 1, 7, 1);
            return new DateTime(date.Year, 7, 1);
        }

        public static DateTime FiscalYearEnd(DateTime date)
        {
            if (date.Month < 7)
                return new DateTime(date.Year, 6, 30);
            return new DateTime(date.Year + 1, 6, 30);
        }

        /// <summary>
        /// The tests run in order and the first match wins. LeftOverlap means range1 starts no
        /// later than range2 and ends inside it. RightOverlap means range1 starts inside range2 and
        /// ends at or after it. Anything else is NonOverlap. Example: 1–10 against 5–20 is
        /// LeftOverlap, 1–30 against 5–20 is FullyContains, and 8–12 against 5–20 is
        /// FullyContained.
        /// </summary>
        public static DateOverlap GetRangeOverlap(DateRange range1, DateRange range2) {
            if (range1.StartDate == range2.StartDate && range1.EndDate == range2.EndDate)
                return DateOverlap.Equal;

            if (range1.StartDate <= range2.StartDate && range1.StartDate <= range2.EndDate && range1.EndDate >= range2.StartDate && range1.EndDate < range2.EndDate)
                return DateOverlap.LeftOverlap;

            if (range1.StartDate > range2.StartDate && range1.StartDate <= range2.EndDate && range1.EndDate >= range2.StartDate && range1.EndDate >= range2.EndDate)
                return DateOverlap.RightOverlap;

            if (range1.StartDate <= range2.StartDate && range1.StartDate <= range2.EndDate && range1.EndDate >= range2.StartDate && range1.EndDate >= range2.EndDate)
                return DateOverlap.FullyContains;

            if (range1.StartDate > range2.StartDate && range1.StartDate < range2.EndDate && range1.EndDate > range2.StartDate && range1.EndDate < range2.EndDate)
                return DateOverlap.FullyContained;

            if (range1.StartDate < range2.StartDate && range1.StartDate < range2.EndDate && range1.EndDate < range2.StartDate && range1.StartDate < range2.EndDate)
                return DateOverlap.NonOverlap;

            if (range1.StartDate > range2.StartDate && range1.StartDate > range2.EndDate && range1.EndDate > range2.StartDate && range1.StartDate > range2.EndDate)
                return DateOverlap.NonOverlap;

            return DateOverlap.NonOverlap;
        }

        public static string GetDateString(DateTime date)
        {
            return GetDateString(date, StandardValues.DateFormatString);
        }

        public static string GetDateString(DateTime date, string format)
        {
            return GetDateString(date, format, StandardValues.DefaultDate);
        }

        public static string GetDateString(DateTime date, DateTime defaultDate)
        {
            return GetDateString(date, StandardValues.DateFormatString, defaultDate);
        }

        public static string GetDateString(DateTime date, string format, DateTime defaultDate)
        {
            // A date is blank if it matches the given default or if IsDefault reports it as
            // default.
            if (date == defaultDate || date.IsDefault())
                return "";

            return date.ToString(format);
        }

        /// <summary>
        /// A fraction that rounds to 60 minutes carries into the hour. So 1.9999 gives 2:00 rather
        /// than 1:60, and 2.5 gives 2:30.
        /// </summary>
        public static string ConvertHoursToTimeDisplay(double hours)
        {
            int hrs = (int)hours;
            int min = (int)Math.Round((hours - hrs) * 60);
            if (min == 60) {
                hrs++;
                min = 0;
            }

            string strMin = ":" + min.ToString().PadLeft(2, '0');

            return hrs.ToString() + strMin;
        }

        /// <summary>
        /// Walking newest start first, the newest item ends at DefaultMaxDate and each older item
        /// ends the day before the next start. Starts of 1 Jan and 1 Mar 2024 end on 29 Feb 2024
        /// and DefaultMaxDate. The same list object is then refilled in ascending order.
        /// </summary>
        public static void PrepareDateItems<T>(List<T> list) where T : IDateRange {
            List<T> sorted = list.OrderByDescending(x => x.StartDate).ToList();

            DateTime? lastDate = null;
            foreach (T val in sorted) {
                val.EndDate = lastDate == null ? StandardValues.DefaultMaxDate : ((DateTime)lastDate).AddDays(-1);
                lastDate = val.StartDate;
            }
            T[] sortedArray = sorted.Reverse<T>().ToArray();

            list.Clear();
            list.AddRange(sortedArray);
        }

        /// <summary>
        /// Any day in February 2024 gives 1 to 29 February.
        /// </summary>
        public static DateRange GetMonthDates(DateTime date) {
            DateTime startDate = new DateTime(date.Year, date.Month, 1);
            return new DateRange(startDate, startDate.AddMonths(1).AddDays(-1));
        }

        public static DateRange GetFiscalYearDates(DateTime date) {
            return new DateRange(date.FiscalYearStart(), date.FiscalYearEnd());
        }

        /// <summary>
        /// The order of the arguments does not matter, and a default date gives 0. If the later
        /// date's day is before the earlier date's day, one month is dropped: 31 January to 28
        /// February gives 0.
        /// </summary>
        public static int MonthDifference(DateTime date1, DateTime date2) {
            if (date1.IsDefault() || date2.IsDefault())
                return 0;

            if (date1 > date2) {
                DateTime temp = date1;
                date1 = date2;
                date2 = temp;
            }

            int months = (12 * (date2.Year - date1.Year)) + (date2.Month - date1.Month);
            if (date2.Day < date1.Day) {
                months--;
            }
            return Math.Max(months, 0);
        }

        /// <summary>
        /// Counts years like an age: the year gap minus one, plus one once the earlier date's month
        /// and day are reached. 10 May 2000 to 9 May 2010 gives 9, and to 10 May 2010 gives 10.
        /// </summary>
        public static int YearDifference(DateTime date1, DateTime date2) {
            if (date1.IsDefault() || date2.IsDefault())
                return 0;

            if (date1 > date2) {
                DateTime temp = date1;
                date1 = date2;
                date2 = temp;
            }

            int years = date2.Year - date1.Year - 1;
            int birthday = date2.Month <= date1.Month && (date2.Month != date1.Month || date2.Day < date1.Day) ? 0 : 1;
            return years + birthday;
        }

        /// <summary>
        /// Returns the time on 1 January 2000, or the default date for empty or unreadable text.
        /// Dots become colons, so 3.15 reads as 3:15.
        /// </summary>
        public static DateTime ParseTime(string time) {
            if (time == "") {
                return StandardValues.DefaultDate;
            }

            time = time.Trim().Replace(".", ":").ToLower();

            string str = "1/1/2000 " + time;
            if (ParseTimeWithDefaultAMPM(str, out DateTime dt)) {
                return dt;
            }

            // Try adding PM and AM info
            if (str.Contains("a") && !str.Contains("am")) {
                // Every a is expanded, so 3a becomes 3am; the fixed date prefix holds no letters.
                str = str.Replace("a", "am");
            }
            if (str.Contains("p") && !str.Contains("pm")) {
                str = str.Replace("p", "pm");
            }

            if (ParseTimeWithDefaultAMPM(str, out dt)) 
                return dt;

            // Last resort for a bare hour number. Values 1 to 5 are read as afternoon, so 2 gives
            // 14:00. 0 and 6 to 23 are taken as written, and any other number falls through to the
            // default date.
            if (int.TryParse(time, out int timeInt)) {
                if (timeInt >= 1 && timeInt < 6) {
                    return new DateTime(2000, 1, 1, timeInt + 12, 0, 0);
                }
                else if (timeInt == 0 || (timeInt >= 6 && timeInt < 24)) {
                    return new DateTime(2000, 1, 1, timeInt, 0, 0);
                }
            }

            return StandardValues.DefaultDate;
        }

        /// <summary>
        /// Parses with DefaultCulture. When the text has no a, hours 1 to 5 move to the afternoon,
        /// so 4:30 becomes 16:30 while 4:30am stays.
        /// </summary>
        private static bool ParseTimeWithDefaultAMPM(string timeString, out DateTime time) {
            bool success = DateTime.TryParse(timeString, DefaultCulture.Value, System.Globalization.DateTimeStyles.None, out time);

            if (!success) {
                return false;
            }

            if (time.Hour >= 1 && time.Hour < 6 && !timeString.ToLower().Contains("a")) {
                time = new DateTime(time.Year, time.Month, time.Day, time.Hour + 12, time.Minute, time.Second);
            }
            return true;
        }
    }
}
