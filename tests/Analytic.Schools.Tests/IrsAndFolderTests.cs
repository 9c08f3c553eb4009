/*
 * Checks two pieces of district data handling: building 1094-C/1095-C filing data from
 * Base1095Data, and ordering and naming document folders by their parent links. The first test
 * builds one covered employee with three dependents and one bare employee, then compares the
 * produced form items field by field. The second feeds a shuffled folder list that includes a
 * folder whose parent is absent.
 */
using System;
using System.Linq;
using Xunit;

namespace Analytic.Schools.Tests
{
    public class IrsAndFolderTests
    {
        /// <summary>
        /// Builds a dependent whose last name repeats the SSN so entries can be told apart; only
        /// CoveredMonths[3] is set, so anyMonth decides whether that month counts as covered.
        /// </summary>
        private static Irs1095Individual Covered(string ssn, bool anyMonth)
        {
            var person = new Irs1095Individual { Ssn = ssn, LastName = ssn };
            person.CoveredMonths[3] = anyMonth;
            return person;
        }

        [Fact]
        public void Form1094cDataListsEachEmployeeWithCoverageAndValidDependents()
        {
            var source = new Base1095Data { District = new IrsEntityInfo { BusinessName = "Unified District", TIN = "12-3456789" } };
            var employee = new Irs1095Employee { FirstName = "Ana", LastName = "Rivera", Ssn = "123-45-6789", Address = "1 Main", City = "Town", State = "CA", Zip = "90000" };
            // Months 1 to 12 are covered from month 3 on, all with the same code, so the expected
            // plan start month is 3 and CoverageCodeAllEqual is true.
            employee.MonthCoverage.AddRange(Enumerable.Range(1, 12).Select(m => new MonthCoverageData { IsCovered = m >= 3, CoverageCode = "1E" }));
            employee.CoveredPersons.Add(Covered("987-65-4321", true));
            // This dependent is covered but its SSN fails IsValidSSN; the next one has a valid SSN
            // but no covered month. Only the first of the three is expected on the form.
            employee.CoveredPersons.Add(Covered("000-00-0000", true));
            employee.CoveredPersons.Add(Covered("987-65-1111", false));
            source.Employees.Add(employee);
            // An employee with no month coverage still gets a form item, with start month 0 and no
            // employer-provided coverage.
            source.Employees.Add(new Irs1095Employee { LastName = "Uncovered" });

            var data = source.Create1094cData();

            Assert.Same(source.District, data.EmployerInfo);
            Assert.Equal(2, data.Employee1095cItems.Count);
            var form = data.Employee1095cItems[0];
            Assert.Equal(("Ana", "123-45-6789", "1 Main", "90000"), (form.Employee.FirstName, form.Employee.TIN, form.Employee.Address1, form.Employee.Zip));
            Assert.Same(source.District, form.Employer);
            Assert.Equal((3, true, true), (form.PlanStartMonth, form.EmployerProvidedCoverage, form.CoverageCodeAllEqual));
            Assert.Equal("987-65-4321", Assert.Single(form.CoveredIndividuals).Ssn);
            Assert.Equal((0, false), (data.Employee1095cItems[1].PlanStartMonth, data.Employee1095cItems[1].EmployerProvidedCoverage));

            // Blanking the business name is expected to leave the form's Employer null, so an
            // employer with no name is treated as absent.
            source.District.BusinessName = "";
            Assert.Null(source.Create1094cData().Employee1095cItems[0].Employer);
        }

        private static DocumentFormFolder Folder(int id, int? parent, string name) => new DocumentFormFolder { ID = id, ParentID = parent, Name = name };

        [Fact]
        public void FoldersSortParentsBeforeChildrenAndNameTheirPath()
        {
            // Children are listed before their parents, and folder 9 points to parent 99, which is
            // not in the list.
            var folders = new[] { Folder(4, 3, "Signed"), Folder(3, 1, "Contracts"), Folder(9, 99, "Orphan"), Folder(1, null, "HR"), Folder(2, null, "Payroll"), Folder(5, 2, "Stubs") };

            var sorted = FolderManagerTools.TopologicalSort(folders).Select(f => f.Name).ToList();

            // Both roots come first, then each level of children; the orphan is left out of the
            // sorted output.
            Assert.Equal(new[] { "HR", "Payroll", "Contracts", "Stubs", "Signed" }, sorted);
            // The full path joins names from root to leaf with '|'. A folder whose parent is
            // missing yields just its own name, and null yields an empty string.
            Assert.Equal("HR|Contracts|Signed", FolderManagerTools.GetNodeFullPath(folders[0], folders));
            Assert.Equal("Orphan", FolderManagerTools.GetNodeFullPath(folders[2], folders));
            Assert.Equal("", FolderManagerTools.GetNodeFullPath(null, folders));
        }
    }
}
