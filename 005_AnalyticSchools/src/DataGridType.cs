/*
 * Names each predefined data grid, covering employee, benefit, credential, leave and payroll
 * views. Member order sets each value, so inserting a member shifts the values of those after it.
 */
namespace Analytic.Schools
{
    public enum DataGridType
    {
        EducationLevels,
        EmployeeAssignments,
        EmployeeBasic,
        EmployeeExperience,
        EmployeeSalaryAnalysis,
        HwBenefitCosts,
        JobStatusSequence,
        MailingAddresses,
        MostRecentEvaluations,
        PayrollList,
        Shifts,
        BenefitCensus,
        CostOfFurloughDay,
        EmployeeBenefitList,
        EmployeeMonthlyHours,
        EmployeeFteByDate,
        ExpiringCredentials,
        CurrentCredentials,
        EmployeePositionHistory,
        EmployeeLeave
    }
}
