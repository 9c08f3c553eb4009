/*
 * Round-trips report definition documents through Wire.Send. It checks that settings survive, that
 * encoded maps compare equal before and after, and how older or special values are read. Breaks
 * builds a shared two-level section break set. AssertBodyFontPropagated checks the font settings
 * decoding is expected to derive from the body font.
 */
using System;
using Analytic.Engine;
using Xunit;

namespace Analytic.Schools.Tests
{
    public class ReportDocumentTests
    {
        /// <summary>
        /// One page break on the FUND chart field and one line break on the account field;
        /// AssertBodyFontPropagated relies on the second being the only Line break.
        /// </summary>
        private static FinancialSectionBreakData Breaks()
        {
            var data = new FinancialSectionBreakData { ShowAccountLines = true };
            data.Breaks.Add(new FinancialSectionBreak { ChartFieldCode = "FUND", DisplayName = "Fund", BreakType = SectionBreakType.Page });
            data.Breaks.Add(new FinancialSectionBreak { FieldType = FinancialFieldType.Account, BreakType = SectionBreakType.Line });
            return data;
        }

        private static void AssertBodyFontPropagated(FinancialSectionBreakData data, FontInfo body)
        {
            // The line font is not encoded: decoding sets it from the body font, and the total font of line breaks too.
            Assert.All(data.Breaks, b => Assert.Equal(body.Typeface, b.DefaultLineFont.Typeface));
            // Only the line break's total font takes the body size; the page break keeps a
            // different size.
            Assert.Equal(body.PointSize, data.Breaks[1].TotalFont.PointSize);
            Assert.NotEqual(body.PointSize, data.Breaks[0].TotalFont.PointSize);
        }

        [Fact]
        public void EmployeeReportKeepsItsSsnDisplayChoices()
        {
            var report = new EmployeeReportDocument { DisplayPartialSsn = true, DisplayFullSsn = true, IncludeSsn = true };

            var decoded = Wire.Send(report);

            // Equal encoded maps show that decoding neither loses nor adds any encoded value.
            Assert.True(report.MsgEncode().Equals(decoded.MsgEncode()));
            Assert.True(decoded.DisplayPartialSsn && decoded.DisplayFullSsn && decoded.IncludeSsn);
            decoded.IncludeJobs = decoded.IncludeW4 = false;
            // Clear restores defaults: both include flags come back true and both SSN display
            // flags false.
            decoded.Clear();
            Assert.Equal((true, true, false, false), (decoded.IncludeJobs, decoded.IncludeW4, decoded.DisplayPartialSsn, decoded.DisplayFullSsn));
        }

        [Fact]
        public void ActivityReportRoundTripsItsDefinition()
        {
            var report = new ActivityReportDocument { Year = "2024", BudgetVersion = "Adopted", IDFormat = ActivityIDFormat.TransIDLineNo, ShowReference = true, BreakData = Breaks() };
            report.Accounts.AddIncludedAccount("01-0000");
            report.NumericFormat.AddDollarSign = true;
            // The alias is given with brackets and read back without them in StartDateAlias.
            report.DateRange.SetAliasedStartDate("[Fiscal Start]");
            report.Fonts[0] = new FontInfo(StandardFontIDs.Body, "Body Font", "Courier", 14f);
            // Sets the break fonts on the source report from the body font, as decoding does on
            // the copy.
            report.PropagateBodyFont(report.Fonts[0]);

            var decoded = Wire.Send(report);

            Assert.True(report.MsgEncode().Equals(decoded.MsgEncode()));
            Assert.Equal(("2024", "Adopted", ActivityIDFormat.TransIDLineNo, true, true), (decoded.Year, decoded.BudgetVersion, decoded.IDFormat, decoded.ShowReference, decoded.NumericFormat.AddDollarSign));
            Assert.Equal(("01-0000", "Fiscal Start", "FUND"), (decoded.Accounts.IncludeAccounts[0], decoded.DateRange.StartDateAlias, decoded.BreakData.Breaks[0].ChartFieldCode));
            AssertBodyFontPropagated(decoded.BreakData, decoded.Fonts[0]);
        }

        [Fact]
        public void ActivityReportReadsTheOlderSingleVersionKey()
        {
            var map = (MsgDataMap)new ActivityReportDocument { BudgetVersion = "Kept default" }.MsgEncode();
            // DatasetVersion is expected to set both versions, overriding ActualsVersion and the
            // encoded BudgetVersion; '[This Version]' reads back as '[This Model]'.
            map.PutValue("DatasetVersion", "[This Version]");
            map.PutValue("ActualsVersion", "ignored");

            var decoded = Wire.Send<ActivityReportDocument>(map);

            Assert.Equal(("[This Model]", "[This Model]"), (decoded.ActualsVersion, decoded.BudgetVersion));
        }

        [Fact]
        public void TrialBalanceReportRoundTripsItsDatasetAndDefinition()
        {
            var report = new TrialBalanceReportDocument { IDFormat = TrialBalanceIDFormat.IDLineNo, ShowSubsystem = true, BreakData = Breaks() };
            report.Dataset.Dataset = FinancialDataset.Actuals;
            // The same '[This Version]' to '[This Model]' reading applies to a trial balance
            // dataset version.
            report.Dataset.Version = "[This Version]";
            report.Dataset.Year = "2023";
            report.Dataset.Subsystem = "GL";
            report.DateRange.StartDate = new DateTime(2023, 7, 1);
            report.PageBorders = PageBorders.All;
            // Unlike the activity report, the body font is not propagated before encoding, yet
            // decoding still applies it to the breaks.
            report.Fonts[0] = new FontInfo(StandardFontIDs.Body, "Body Font", "Courier", 14f);

            var decoded = Wire.Send(report);

            Assert.Equal((FinancialDataset.Actuals, "[This Model]", "2023", "GL"), (decoded.Dataset.Dataset, decoded.Dataset.Version, decoded.Dataset.Year, decoded.Dataset.Subsystem));
            Assert.Equal((true, PageBorders.All, new DateTime(2023, 7, 1)), (decoded.ShowSubsystem, decoded.PageBorders, decoded.DateRange.StartDate));
            Assert.True(decoded.BreakData.ShowAccountLines);
            AssertBodyFontPropagated(decoded.BreakData, decoded.Fonts[0]);
        }
    }
}
