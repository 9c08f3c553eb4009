/*
 * Sends two rich objects through Wire and checks both that the re-encoded form equals the original
 * and that key nested values survive. The objects are an employee with races, degrees, jobs and a
 * changed-field entry, and an HR report document with columns, fonts, header items and
 * System.Drawing page settings.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using Analytic.Engine;
using Xunit;

namespace Analytic.Schools.Tests
{
    public class EncodingRoundTripTests
    {
        [Fact]
        public void EmployeeWithNestedRecordsSurvivesBinaryRoundTrip()
        {
            var employee = new Employee { ID = 42, LastName = "Rivera", FirstName = "Ana", HireDate = new DateTime(2015, 8, 17) };
            employee.Races.Add("Asian");
            employee.Degrees.Add(new Degree { DegreeType = "BA", School = "State", EffectiveDate = new DateTime(2010, 6, 1) });
            employee.Jobs.Add(new Job { ID = 7, IsPrimaryJob = true, JobCode = "T100", StartDate = new DateTime(2015, 8, 17) });
            // ChangedFields is keyed by field name, and its value must survive decoding.
            employee.ChangedFields["LastName"] = "Rivers";

            var decoded = Wire.Send(employee);

            Assert.True(employee.MsgEncode().Equals(decoded.MsgEncode()));
            Assert.Equal("State", Assert.Single(decoded.Degrees).School);
            Assert.Equal("T100", Assert.Single(decoded.Jobs).JobCode);
            Assert.Equal("Rivers", decoded.ChangedFields["LastName"]);
        }

        [Fact]
        public void ReportDocumentCarriesColumnsFontsHeaderAndPageSettings()
        {
            var report = new HRReportDocument();
            report.Columns.Add(new HRColumn { FieldName = "LastName", Title = "Name", ColumnWidth = 2.5, Alignment = StringAlignment.Far, ColumnType = SpecialColumnType.UnderLine, EnableTotalling = true });
            // Only this one font is added, but three come back after decoding, so Fonts ends up
            // holding entries beyond this one.
            report.Fonts.Add(new FontInfo(9, "Detail", "Arial", 8f, FontInfo.FontOptions.Italic));
            report.Header.SetHeaderItem(HeaderColumn.Left, 1, "Staff", new FontInfo("Arial", 12f, FontInfo.FontOptions.Bold));
            report.PageSettings.Landscape = false;
            // PaperSize and margins are in hundredths of an inch, as in System.Drawing.Printing;
            // the decoded height and left margin must match these values.
            report.PageSettings.PaperSize = new PaperSize("Legal", 850, 1400);
            report.PageSettings.Margins.Left = 125;

            var decoded = Wire.Send(report);

            // Comparing the encodings checks every field at once, and the assertions below show
            // which part differs.
            Assert.True(report.MsgEncode().Equals(decoded.MsgEncode()));
            var column = Assert.Single(decoded.Columns);
            Assert.Equal(("Name", 2.5, StringAlignment.Far, SpecialColumnType.UnderLine, true),
                (column.Title, column.ColumnWidth, column.Alignment, column.ColumnType, column.EnableTotalling));
            Assert.Equal(3, decoded.Fonts.Count);
            Assert.Equal("Staff", decoded.Header.GetHeaderItem(HeaderColumn.Left, 1).Text);
            Assert.False(decoded.PageSettings.Landscape);
            Assert.Equal(("Legal", 1400, 125), (decoded.PageSettings.PaperSize.PaperName, decoded.PageSettings.PaperSize.Height, decoded.PageSettings.Margins.Left));
        }
    }
}
