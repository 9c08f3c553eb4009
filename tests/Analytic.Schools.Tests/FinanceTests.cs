/*
 * Tests the finance types: salaries worksheets whose contents travel as JSON inside a Data entry
 * and are rebuilt according to worksheet type, account selections that move either as a message or
 * as a compact string, a default account derived from chart patterns, and per-group totals from
 * GridTotaler. Worksheet.DecodeWorksheet picks the concrete class from a WorksheetType, and
 * ParseType turns a name into that type; an empty name gives a type that decodes to null.
 */
using System;
using System.Linq;
using Analytic.Engine;
using Xunit;

namespace Analytic.Schools.Tests
{
    public class FinanceTests
    {
        [Fact]
        public void ArchivedSalariesWorksheetIsDecodedByItsType()
        {
            var sheet = new SalariesWorksheet { ID = "S1", Type = "Salaries", UseFactor = true, BenefitNames = { "STRS" }, BenefitObjects = { "3101" }, BenefitPercentages = { 8.25m } };
            var row = new SalariesWorksheetRow { Account = "0100", Units = 2, Rate = 40000 };
            row.Cells.Add(new SalariesWorksheetCell { Editable = true, Value = 6600 });
            sheet.Rows.Add(row);
            // The encoded map stores the worksheet body as a JSON string under Data, and
            // DecodeWorksheet takes that string together with the type.
            var json = ((MsgDataMap)sheet.MsgEncode()).GetString("Data");

            var decoded = Assert.IsType<SalariesWorksheet>(Worksheet.DecodeWorksheet(WorksheetType.Salaries, json));

            // With one cell on the only row, ColumnCount comes back as 1.
            Assert.Equal((true, "STRS", "3101", 8.25m, 1), (decoded.UseFactor, decoded.BenefitNames[0], decoded.BenefitObjects[0], decoded.BenefitPercentages[0], decoded.ColumnCount));
            var decodedRow = Assert.Single(decoded.Rows);
            Assert.Equal(("0100", 2m, 40000m, true, 6600m), (decodedRow.Account, decodedRow.Units, decodedRow.Rate, decodedRow.Cells[0].Editable, decodedRow.Cells[0].Value));
            Assert.Equal(WorksheetType.Salaries, Wire.Send(sheet).WorksheetType);
            // ParseType accepts a lower-case name.
            Assert.IsType<BalancingWorksheet>(Worksheet.DecodeWorksheet(Worksheet.ParseType("balancing"), new BalancingWorksheet().Encode().ToJsonString()));
            Assert.Null(Worksheet.DecodeWorksheet(Worksheet.ParseType(""), "{}"));
            // A JSON array where an object is expected throws MsgDataTypeException.
            Assert.Throws<MsgDataTypeException>(() => Worksheet.DecodeWorksheet(WorksheetType.Salaries, "[1]"));
        }

        [Fact]
        public void AccountSelectionTravelsAsMessageAndAsDatabaseString()
        {
            var selection = new AccountSelectionCollection();
            // Copy fills an existing collection from another, and the message round trip must then
            // match it field for field.
            selection.Copy(new AccountSelectionCollection { UseLogic = true, IncludeAccounts = { "01-__", "02-1_" }, ExcludeAccounts = { "01-99" }, IncludeAssets = true });

            var decoded = Wire.Send(selection);

            Assert.True(selection.MsgEncode().Equals(decoded.MsgEncode()));
            // The string form is the includes joined by commas, then a semicolon, then the
            // excludes: two includes and one exclude give 01-__,02-1_;01-99.
            Assert.Equal("01-__,02-1_;01-99", decoded.EncodeAccountsToString());
            var fromString = AccountSelectionCollection.CreateFromString(decoded.EncodeAccountsToString());
            Assert.Equal(new[] { "01-__", "02-1_" }, fromString.IncludeAccounts);
            Assert.Equal("01-99", fromString.ExcludeAccounts.Single());
            // A string with no semicolon, or with nothing before it, yields no includes.
            Assert.Empty(AccountSelectionCollection.CreateFromString("01-__").IncludeAccounts);
            Assert.Empty(AccountSelectionCollection.CreateFromString(";01-99").IncludeAccounts);
        }

        [Fact]
        public void AccountSelectionReadsTheOlderAccountsKeyAndDefaultsToTheMasterAccount()
        {
            var map = new MsgDataMap();
            // Only the older Accounts key is written; decoding reads it as the include list and
            // turns IncludeExpense on.
            map.PutItem("Accounts", new[] { "0100" }.MsgEncode());
            var legacy = Wire.Send<AccountSelectionCollection>(map);
            Assert.Equal(("0100", true), (legacy.IncludeAccounts.Single(), legacy.IncludeExpense));

            var chart = new Chart();
            chart.AddField(new ChartField { Code = "FUND", Pattern = "99" });
            chart.AddField(new ChartField { Code = "OBJ", Pattern = "9999" });
            var empty = new AccountSelectionCollection();
            empty.AddDefaultAccount(chart);
            // With nothing chosen, the default account is one underscore per pattern character: 2
            // for FUND plus 4 for OBJ gives six.
            Assert.Equal("______", empty.IncludeAccounts.Single());
            var chosen = new AccountSelectionCollection { ExcludeAccounts = { "01" } };
            chosen.AddDefaultAccount(chart);
            // Any exclude counts as a choice, so no default include is added.
            Assert.Empty(chosen.IncludeAccounts);
        }

        [Fact]
        public void GridTotalerSumsEachGroupOfTotallingColumns()
        {
            var table = new GridDataTable();
            table.Columns.Add(new GridColumn("Dept", typeof(string)));
            table.Columns.Add(new GridColumn("Amount", typeof(double)) { CanTotal = true });
            table.Columns.Add(new GridColumn("Count", typeof(int)) { CanTotal = true });
            table.Columns.Add(new GridColumn("Rate", typeof(double)));
            table.Rows.Add("B", 1.5, 1, 9.0);
            table.Rows.Add("A", 2.0, 2, 9.0);
            table.Rows.Add("B", 3.0, 3, 9.0);

            // Group names match case-insensitively, and the totals keep only the group column and
            // the CanTotal columns, so Rate is dropped.
            var totals = GridTotaler.CreateTotalsData(table, new[] { "dept" });

            Assert.Equal(new[] { "Dept", "Amount", "Count" }, totals.Columns.Cast<GridColumn>().Select(c => c.ColumnName));
            // Group A comes first although B appears first in the table: A keeps 2 and 2, while B
            // sums 1.5 + 3.0 and 1 + 3.
            Assert.Equal(new[] { "A|2|2", "B|4.5|4" }, totals.Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray)));
            // A DBNull amount adds nothing to the sum, while its count still adds 1, giving A|2|3.
            table.Rows.Add("A", DBNull.Value, 1, 9.0);
            Assert.Equal("A|2|3", string.Join("|", GridTotaler.CreateTotalsData(table, new[] { "Dept" }).Rows[0].ItemArray));
            table.Rows.Clear();
            // An empty table yields no total rows.
            Assert.Empty(GridTotaler.CreateTotalsData(table, new[] { "Dept" }).Rows);
        }
    }
}
