/*
 * Covers DateUtilities and DateRange: fiscal-year bounds, month and year differences, display
 * strings, time parsing, overlap classification, intersection, join, merging, and encoding a range
 * through a message. D builds a date in 2025 unless another year is given, and R wraps two dates
 * in a DateRange, which keeps the expectations short. StandardValues.DefaultDate and
 * DefaultMaxDate act as empty markers: they print as empty strings and bound the result of an
 * invalid join.
 */
using System;
using System.Linq;
using Xunit;

namespace Analytic.Schools.Tests
{
    public class DateTests
    {
        private static DateTime D(int month, int day, int year = 2025) => new DateTime(year, month, day);
        private static DateRange R(DateTime start, DateTime end) => new DateRange(start, end);

        [Fact]
        public void FiscalYearRunsFromJulyToJune()
        {
            // The fiscal year runs July through June, so June 30 belongs to the year that began
            // the previous July and July 1 starts a new one.
            Assert.Equal((D(7, 1, 2024), D(6, 30)), (DateUtilities.FiscalYearStart(D(6, 30)), DateUtilities.FiscalYearEnd(D(6, 30))));
            Assert.Equal((D(7, 1), D(6, 30, 2026)), (D(7, 1).FiscalYearStart(), D(7, 1).FiscalYearEnd()));
            Assert.Equal(R(D(7, 1), D(6, 30, 2026)), DateUtilities.GetFiscalYearDates(D(12, 31)));
            // GetMonthDates gives the first and last day of the month, so a non-leap February ends
            // on the 28th.
            Assert.Equal(R(D(2, 1), D(2, 28)), DateUtilities.GetMonthDates(D(2, 14)));

            var range = R(D(1, 1, 2024), D(12, 31, 2030));
            // Constraining clips the range to the fiscal year that holds the given date; July
            // through June of that year gives 365 days.
            range.ConstrainFiscalYear(D(3, 1));
            Assert.Equal((D(7, 1, 2024), D(6, 30), 365), (range.StartDate, range.EndDate, range.DayCount));
            var before = R(D(1, 1, 2020), D(2, 1, 2020));
            // A range lying entirely before the fiscal year collapses so that both ends sit on the
            // year's start date.
            before.ConstrainFiscalYear(D(3, 1));
            Assert.Equal((D(7, 1, 2024), D(7, 1, 2024)), (before.StartDate, before.EndDate));
        }

        [Fact]
        public void DifferencesAndDisplayStrings()
        {
            // MonthDifference counts whole months: one day short of a year gives 11, and both
            // argument orders give a positive count.
            Assert.Equal(11, DateUtilities.MonthDifference(D(7, 15, 2024), D(7, 14)));
            Assert.Equal(12, DateUtilities.MonthDifference(D(7, 15), D(7, 15, 2024)));
            // A default date on either side gives 0.
            Assert.Equal(0, DateUtilities.MonthDifference(StandardValues.DefaultDate, D(7, 15)));
            // YearDifference counts whole years: one day short gives 0, the exact anniversary
            // gives 1, and the later-first pair also gives 1.
            Assert.Equal((0, 1, 1), (DateUtilities.YearDifference(D(3, 1, 2024), D(2, 28)), DateUtilities.YearDifference(D(3, 1, 2024), D(3, 1)), DateUtilities.YearDifference(D(3, 1), D(2, 1, 2024))));
            Assert.Equal(("07/04/2025", "", ""), (DateUtilities.GetDateString(D(7, 4)), DateUtilities.GetDateString(StandardValues.DefaultDate), DateUtilities.GetDateString(StandardValues.DefaultMaxDate)));
            // Hours convert to h:mm with the minutes rounded, so one twelfth of an hour is 0:05
            // and 1.999 rounds up to 2:00.
            Assert.Equal(("1:30", "0:05", "2:00"), (DateUtilities.ConvertHoursToTimeDisplay(1.5), DateUtilities.ConvertHoursToTimeDisplay(1.0 / 12), DateUtilities.ConvertHoursToTimeDisplay(1.999)));
        }

        /// <summary>
        /// Without am or pm, an hour from one to six is read as afternoon (3 becomes 15:00 and 2:30
        /// becomes 14:30), while 11 stays morning. A period may separate hours and minutes, and
        /// empty or unparsable text gives the default date.
        /// </summary>
        [Theory]
        [InlineData("2:30", 14, 30)]
        [InlineData("2:30 am", 2, 30)]
        [InlineData("9.15", 9, 15)]
        [InlineData("3", 15, 0)]
        [InlineData("11", 11, 0)]
        [InlineData("", 0, 0)]
        [InlineData("noon-ish", 0, 0)]
        public void TimesWithoutAmPmBetweenOneAndSixAreAfternoon(string text, int hour, int minute)
        {
            var time = DateUtilities.ParseTime(text);
            // A zero hour and minute marks the failure cases; successful parses land on a fixed
            // base date with the parsed time.
            var expected = hour + minute == 0 ? StandardValues.DefaultDate : new DateTime(2000, 1, 1, hour, minute, 0);
            Assert.Equal(expected, time);
        }

        [Fact]
        public void RangeOverlapIsClassified()
        {
            var year = R(D(1, 1), D(12, 31));
            Assert.Equal(DateOverlap.Equal, DateUtilities.GetRangeOverlap(year, R(D(1, 1), D(12, 31))));
            // Left and right overlap tell on which side the first range sticks out past the
            // second, and contains versus contained depends on argument order.
            Assert.Equal(DateOverlap.LeftOverlap, DateUtilities.GetRangeOverlap(R(D(12, 1, 2024), D(2, 1)), year));
            Assert.Equal(DateOverlap.RightOverlap, DateUtilities.GetRangeOverlap(R(D(12, 1), D(2, 1, 2026)), year));
            Assert.Equal(DateOverlap.FullyContains, DateUtilities.GetRangeOverlap(year, R(D(3, 1), D(4, 1))));
            Assert.Equal(DateOverlap.FullyContained, DateUtilities.GetRangeOverlap(R(D(3, 1), D(4, 1)), year));
            Assert.Equal(DateOverlap.NonOverlap, DateUtilities.GetRangeOverlap(R(D(1, 1, 2024), D(2, 1, 2024)), year));
            Assert.Equal(DateOverlap.NonOverlap, DateUtilities.GetRangeOverlap(R(D(1, 1, 2026), D(2, 1, 2026)), year));
        }

        [Fact]
        public void RangesIntersectJoinAndMerge()
        {
            var jan = R(D(1, 1), D(1, 31));
            Assert.Equal(R(D(1, 20), D(1, 31)), jan.Intersect(R(D(1, 20), D(2, 10))));
            // Disjoint ranges intersect to an invalid range rather than throwing.
            Assert.False(jan.Intersect(R(D(3, 1), D(3, 5))).IsValid);
            // Join spans both ranges even across the gap between them.
            Assert.Equal(R(D(1, 1), D(3, 5)), jan.Join(R(D(3, 1), D(3, 5))));
            var invalid = R(D(2, 1), D(1, 1));
            // Joining with an invalid range gives the inverted max/default pair, and the invalid
            // range itself reports a day count of 0.
            Assert.Equal(R(StandardValues.DefaultMaxDate, StandardValues.DefaultDate), jan.Join(invalid));
            Assert.Equal(0, invalid.DayCount);
            Assert.True(jan.Overlaps(R(D(1, 31), D(2, 5))));
            Assert.False(jan.Overlaps(invalid));

            // The input is unordered and the output comes back ordered by start date. Pieces 1–5
            // and 3–8 overlap, and the result also absorbs the adjacent 9–10, while 20–22 stays
            // separate.
            var merged = DateRange.MergeDateRanges(new[] { R(D(1, 20), D(1, 22)), R(D(1, 1), D(1, 5)), R(D(1, 9), D(1, 10)), R(D(1, 3), D(1, 8)) });
            Assert.Equal(new[] { R(D(1, 1), D(1, 10)), R(D(1, 20), D(1, 22)) }, merged.ToArray());
        }

        [Fact]
        public void RangeEncodingKeepsOptionAndMissingKeysKeepDefaults()
        {
            var range = new DateRange { StartDate = D(7, 1), EndDate = D(9, 30), DateOption = DateRangeOption.Range, IgnoreFiscalYear = true };
            var decoded = Wire.Send(range);
            Assert.Equal(range, decoded);
            Assert.Equal(range.GetHashCode(), decoded.GetHashCode());
            // An empty map decodes to a default DateRange, so missing keys leave the defaults in
            // place.
            Assert.Equal(new DateRange(), Wire.Send<DateRange>(new Analytic.Engine.MsgDataMap()));
        }
    }
}
