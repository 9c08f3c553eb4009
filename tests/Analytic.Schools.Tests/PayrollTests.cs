/*
 * Tests payroll data types that travel as message data: salary tables with dated versions, payroll
 * computation employees, families and units. Most tests pass an object or an encoded map through
 * Wire.Send and check the decoded copy. Some edit the encoded MsgDataMap first, to feed values the
 * encoder would not produce. This exposes decode-time work such as sorting, end-date filling,
 * filtering and totalling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;
using Xunit;

namespace Analytic.Schools.Tests
{
    public class PayrollTests
    {
        /// <summary>
        /// Builds a two-column table with one row per label. Row r holds first + r*100 and that
        /// plus 50.25, so with first 2000, row 1 is 2100 and 2150.25.
        /// </summary>
        private static SalaryTableItem Table(DateTime start, decimal first, params string[] rowLabels)
        {
            var item = new SalaryTableItem { StartDate = start, RowLabels = rowLabels.ToList(), ColumnLabels = { "1", "2" } };
            item.DataTable.Columns.Add("1", typeof(decimal));
            item.DataTable.Columns.Add("2", typeof(decimal));
            for (int r = 0; r < rowLabels.Length; r++)
                item.DataTable.Rows.Add(first + r * 100, first + r * 100 + 50.25m);
            return item;
        }

        [Fact]
        public void SalaryTableLooksUpTheTableInForceOnADate()
        {
            // Items are given newest first, so the test can show that decoding sorts them by start
            // date.
            var table = new SalaryTable { Name = "Certificated", DateItems = { Table(new DateTime(2025, 7, 1), 2000, "A", "B"), Table(new DateTime(2024, 7, 1), 1000, "A", "B") } };

            var decoded = Wire.Send(table);

            Assert.Equal(new[] { new DateTime(2024, 7, 1), new DateTime(2025, 7, 1) }, decoded.DateItems.Select(x => x.StartDate));
            // Each item's end date is the day before the next item's start, so the 2024 item ends
            // on 2025-06-30.
            Assert.Equal(new DateTime(2025, 6, 30), decoded.DateItems[0].EndDate);
            // A date after the last start falls in the newest table; its value at (1,1) is 2000 +
            // 100 + 50.25 = 2150.25.
            Assert.Equal(2150.25m, decoded.GetTable(new DateTime(2026, 1, 1)).GetValueAt(1, 1));
            Assert.Equal(1000m, decoded.GetTable(new DateTime(2025, 6, 30)).GetValueAt(0, 0));
            // Before the first start date, GetTable and GetTableAsOf both give null; GetTableAsOf
            // uses the newest table for any date after it.
            Assert.Null(decoded.GetTable(new DateTime(2024, 6, 30)));
            Assert.Equal(2000m, decoded.GetTableAsOf(new DateTime(2030, 1, 1)).GetValueAt(0, 0));
            Assert.Null(decoded.GetTableAsOf(new DateTime(2024, 6, 30)));
        }

        [Fact]
        public void SalaryTableItemWithTooFewValuesDecodesWithoutRows()
        {
            var map = (MsgDataMap)Table(new DateTime(2024, 7, 1), 1000, "A", "B").MsgEncode();
            // Replaces the value array with a 24-byte array, too few values for the two-by-two
            // table; decoding is expected to drop row labels and rows rather than fail.
            map.PutItem("Array", new MsgDataBinary(new byte[24]));

            var decoded = Wire.Send<SalaryTableItem>(map);

            Assert.Empty(decoded.RowLabels);
            Assert.Equal(0, decoded.DataTable.Rows.Count);
        }

        [Fact]
        public void SalaryTableTypesTranslateBothWaysAndGiveTheStepType()
        {
            foreach (SalaryTableType type in Enum.GetValues(typeof(SalaryTableType)))
                Assert.Equal(type, SalaryTable.TranslateType(SalaryTable.TranslateType(type)));
            // Text lookup also accepts 'Column/Step' for LevelStep, while an unrecognised fragment
            // gives None.
            Assert.Equal(SalaryTableType.LevelStep, SalaryTable.TranslateType("Column/Step"));
            Assert.Equal(SalaryTableType.None, SalaryTable.TranslateType("St"));

            // The step type depends on table type and row labels. RangeStep gives Numeric.
            // StepLevel with a letter gives Alpha, and StepRange with a doubled letter gives
            // AlphaWithAA. A mixed label or UnitRates gives None.
            Assert.Equal(SalaryTableStepType.Numeric, SalaryTableItem.DetermineStepType(Table(DateTime.Today, 1, "A"), SalaryTableType.RangeStep));
            Assert.Equal(SalaryTableStepType.Alpha, SalaryTableItem.DetermineStepType(Table(DateTime.Today, 1, "A"), SalaryTableType.StepLevel));
            Assert.Equal(SalaryTableStepType.AlphaWithAA, SalaryTableItem.DetermineStepType(Table(DateTime.Today, 1, "AA"), SalaryTableType.StepRange));
            Assert.Equal(SalaryTableStepType.None, SalaryTableItem.DetermineStepType(Table(DateTime.Today, 1, "1A"), SalaryTableType.StepLevel));
            Assert.Equal(SalaryTableStepType.None, SalaryTableItem.DetermineStepType(Table(DateTime.Today, 1, "A"), SalaryTableType.UnitRates));
        }

        private static PayrollComputationPosition Position(decimal[] salaries, params (string Name, decimal[] Amounts)[] extraPays) =>
            new PayrollComputationPosition { BaseSalaries = salaries, ExtraPays = extraPays.Select(x => new PayrollComputationExtraPay { Name = x.Name, Amounts = x.Amounts }).ToList() };

        [Fact]
        public void PayrollEmployeeDecodesPositionsAndComputesTotals()
        {
            var employee = new PayrollComputationEmployee { EmpID = 3 };
            // Base salaries add element by element to 110 and 220. Coach pays from both positions
            // add to 10 and 12, and Club, present once, stays a separate entry in first-seen
            // order.
            employee.Positions.Add(Position(new[] { 100m, 200m }, ("Coach", new[] { 5m, 5m }), ("Club", new[] { 1m, 2m })));
            employee.Positions.Add(Position(new[] { 10m, 20m }, ("Coach", new[] { 5m, 7m })));
            PayrollCategorizedAmount Amount(string key, decimal fte) => new PayrollCategorizedAmount { CategoryKey = key, Fte = fte };
            // Of these three amounts, only the full four-part key with a numeric last part is
            // expected to survive decoding; the two-part key and the one ending in x are dropped.
            employee.CategorizedAmounts.Add(new List<PayrollCategorizedAmount> { Amount("PERS|Base|0100|12", 0.5m), Amount("PERS|Base", 1m), Amount("PERS|Base|0100|x", 1m) });
            employee.CategorizedAmounts.Add(new List<PayrollCategorizedAmount> { Amount("PERS|Base|0100|12", 0.25m) });

            var decoded = Wire.Send(employee);

            Assert.Equal(new[] { 110m, 220m }, decoded.Totals.BaseSalaries);
            Assert.Equal(new[] { "Coach", "Club" }, decoded.Totals.ExtraPays.Select(x => x.Name));
            Assert.Equal(new[] { 10m, 12m }, decoded.Totals.ExtraPays[0].Amounts);
            Assert.Single(decoded.CategorizedAmounts[0]);
            var match = new PayrollCategorizedAmount { RetirementType = "PERS", PayType = "Base", Account = "0100", PosnID = 12 };
            // GetFteMatchingCategory sums matching Fte over all lists: 0.5 + 0.25 = 0.75. The sum
            // still holds after a second round trip.
            Assert.Equal(0.75m, decoded.GetFteMatchingCategory(match));
            Assert.Equal(0.75m, Wire.Send(decoded).GetFteMatchingCategory(match));
            employee.Positions.Clear();
            // ComputeTotals can also be called directly; with no positions, the base salary totals
            // are empty.
            employee.ComputeTotals();
            Assert.Empty(employee.Totals.BaseSalaries);
        }

        [Fact]
        public void FamilyWithoutAPayrollAlgorithmHasNone()
        {
            var map = new MsgDataMap();
            map.PutValue("Name", "Teachers");

            // A map without a payroll algorithm value decodes to PayrollAlgorithm.None.
            Assert.Equal(PayrollAlgorithm.None, Wire.Send<Family>(map).PayrollAlgorithm);
        }

        [Fact]
        public void EarnedUnitsAreSemesterEquivalentsOfEarnedUnitsOnly()
        {
            var map = (MsgDataMap)new Units { UnitAmount = 3, IsEarned = true }.MsgEncode();
            // The unit type is overwritten with lowercase text, so parsing is expected to ignore
            // case; 3 quarter units give 2 earned semester units.
            map.PutValue("UnitType", "quarter");

            Assert.Equal(2m, Wire.Send<Units>(map).GetEarnedUnits(0));
            // Hours convert by dividing by the hours per unit: 45 / 15 = 3. A divisor of 0,
            // unearned units or a None type give 0.
            Assert.Equal(3m, Units.ComputeEarnedUnits(45, true, 15, UnitType.Hours));
            Assert.Equal(0m, Units.ComputeEarnedUnits(45, true, 0, UnitType.Hours));
            Assert.Equal(0m, Units.ComputeEarnedUnits(3, false, 0, UnitType.Semester));
            Assert.Equal(0m, Units.ComputeEarnedUnits(3, true, 0, UnitType.None));
            Assert.Equal(UnitType.None, Units.ParseUnitTypeString(""));
        }
    }
}
