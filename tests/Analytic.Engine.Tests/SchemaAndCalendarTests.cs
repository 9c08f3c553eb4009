/*
 * Exercises the schema types that render SQL Server DDL from parsed field specifications, and the
 * Calendar that labels days and then counts or finds them. Field fails the test whenever Parse
 * rejects a specification, so every field built through it parsed. The DDL test fixes the exact
 * text, including type-name casing, bracket quoting, the dbo schema and constraint names built
 * from table and column names. The calendar test covers a plain calendar year and the default
 * fiscal mode.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;
using Xunit;

namespace Analytic.Engine.Tests
{
    public class SchemaAndCalendarTests
    {
        private static DbField Field(string specification)
        {
            var field = new DbField();
            Assert.True(field.Parse(specification));
            return field;
        }

        [Fact]
        public void TableIndexAndForeignKeyGiveCreateStatements()
        {
            var employee = new DbTable { Name = "Employee" };
            var department = new DbTable { Name = "Department" };
            // Amount is written without brackets, yet the expected DDL shows [Amount] and renders
            // numeric as Decimal; its default becomes a DF_ constraint named after the table and
            // column.
            var amount = Field("Amount numeric(10, 2) NULL");
            amount.TableName = "Employee";
            amount.DefaultValue = "0";
            employee.Fields.AddRange(new[] { Field("[ID] int NOT NULL"), Field("[Name] nvarchar(50)"), amount, Field("[DeptID] int"), Field("[Notes] varchar(max)") });
            employee.PrimaryKey = new DbIndex(employee) { Fields = { employee.Fields[0] } };
            var index = new DbIndex(employee) { Fields = { employee.Fields[1], employee.Fields[3] }, IsUnique = true };
            var foreignKey = new DbForeignKey { DependentTable = employee, DependentFields = { employee.Fields[3] }, PrincipleTable = department, PrincipleFields = { Field("[ID] int") }, DeleteAction = DbForeignKeyAction.Cascade };

            // The database name is passed bare here but bracketed in the index and foreign key
            // calls, and every expected string shows [Payroll]. Only NOT NULL prints a nullability
            // clause; NULL and an unspecified nullability both print nothing.
            Assert.Equal("CREATE TABLE [Payroll].dbo.[Employee] ([ID] Int NOT NULL,\r\n\t[Name] NVarChar(50),\r\n\t[Amount] Decimal(10, 2) CONSTRAINT [DF_Employee_Amount] DEFAULT (0),\r\n\t[DeptID] Int,\r\n\t[Notes] VarChar(MAX),\r\n\tCONSTRAINT [PK_Employee] PRIMARY KEY ([ID]))", employee.GetCreateStatement("Payroll"));
            // The index name is IX_ followed by the table name and each field name, joined by
            // underscores.
            Assert.Equal("CREATE UNIQUE INDEX [IX_Employee_Name_DeptID] ON [Payroll].dbo.[Employee] ([Name], [DeptID])", index.GetCreateStatement("[Payroll]"));
            Assert.Equal("[Rate] Decimal", Field("[Rate] decimal").ToString());
            // The expected text has two spaces before ON DELETE, so any change to that spacing
            // breaks the match.
            Assert.Equal("ALTER TABLE [Payroll].dbo.[Employee] WITH CHECK ADD CONSTRAINT [FK_Employee_Department] FOREIGN KEY ([DeptID]) REFERENCES [Payroll].dbo.[Department] ([ID])  ON DELETE CASCADE", foreignKey.GetCreateStatement("[Payroll]"));
        }

        [Fact]
        public void FieldParseRejectsIncompleteAndUnknownSpecifications()
        {
            var field = new DbField();
            Assert.False(field.Parse("  "));
            Assert.False(field.Parse("[Unclosed int"));
            Assert.False(field.Parse("NoType"));
            // Empty, unclosed-bracket and type-less specifications return false, but an unknown
            // type name throws instead.
            Assert.Throws<ArgumentException>(() => field.Parse("[Name] text2"));
        }

        [Fact]
        public void CalendarCountsAndFindsLabelledDaysInCalendarAndFiscalYears()
        {
            var calendar = new Calendar { FiscalYearMode = false, Year = 2024 };
            calendar.SetDayData(1, 1, "Holiday");
            calendar.SetDayData(12, 25, "Holiday");
            for (int day = 11; day <= 15; day++)
                calendar.SetDayData(3, day, "Vacation");

            Assert.Equal(2, calendar.CountDays("Holiday"));
            // A pipe separates labels, and days carrying either label count: 2 holidays plus 5
            // vacation days give 7.
            Assert.Equal(7, calendar.CountDays("Holiday|Vacation"));
            // Range bounds are inclusive: the 13th, 14th and 15th give 3.
            Assert.Equal(3, calendar.CountDays("Vacation", new DateTime(2024, 3, 13), new DateTime(2024, 12, 31)));
            // A range reaching outside the year counts only the days inside it, and a range wholly
            // outside gives 0.
            Assert.Equal(1, calendar.CountDays("Holiday", new DateTime(2023, 12, 1), new DateTime(2024, 1, 31)));
            Assert.Equal(0, calendar.CountDays("Holiday", new DateTime(2025, 1, 1), new DateTime(2025, 2, 1)));
            Assert.True(calendar.GetFirstDay("Vacation", out var first));
            Assert.True(calendar.GetLastDay("Holiday|Vacation", out var last));
            Assert.Equal((new DateTime(2024, 3, 11), new DateTime(2024, 12, 25)), (first, last));
            Assert.False(calendar.GetFirstDay("Sick", out _));

            // FiscalYearMode is left at its default here, so Year 2025 spans July of the prior
            // year through June. The August day therefore falls in 2024 and the March day in 2025.
            var fiscal = new Calendar { Year = 2025 };
            fiscal.SetDayData(8, 15, "Inservice");
            fiscal.SetDayData(3, 2, "Inservice");

            Assert.Equal(2, fiscal.CountDays("Inservice"));
            Assert.True(fiscal.GetFirstDay("Inservice", out first));
            Assert.True(fiscal.GetLastDay("Inservice", out last));
            Assert.Equal((new DateTime(2024, 8, 15), new DateTime(2025, 3, 2)), (first, last));
            // A date outside that fiscal year reads back as an empty label.
            Assert.Equal("", fiscal.GetDayData(new DateTime(2025, 8, 15)));
            // A default Calendar with no labels counts zero and finds no first day.
            Assert.Equal(0, new Calendar().CountDays("Inservice"));
            Assert.False(new Calendar().GetFirstDay("Inservice", out _));
        }
    }
}
