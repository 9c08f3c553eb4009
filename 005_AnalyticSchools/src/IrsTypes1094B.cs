/*
 * Plain data holders for a 1094-B transmittal and its per-employee 1095-B records, filled by
 * Base1095Data.Create1094bData and carrying no behaviour of their own.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Irs1094bData
    {
        public bool IsCorrection = false;
        public string TestScenarioId = "";                   //string 6

        public IrsEntityInfo Filer = new IrsEntityInfo();

        public List<Irs1095bData> Employee1095bItems = new List<Irs1095bData>();
    }

    public class Irs1095bData
    {
        public string TestScenarioId = "";
        /// <summary>
        /// Set from the correction map entry for the employee's PersonID; stays empty outside
        /// correction runs.
        /// </summary>
        public string CorrectedUniqueRecordId = "";         //string 11

        public IrsEntityInfo EmployeeSponsoredCoverage;     // May be null
        public IrsEntityInfo Issuer;                        // May be null
        public IrsEntityInfo Employee = new IrsEntityInfo();

        public string PolicyOrigin = "";

        public List<Irs1095Individual> CoveredIndividuals = new List<Irs1095Individual>();

        public List<EmployeeBenefit> Benefits = new List<EmployeeBenefit>();
    }
}
