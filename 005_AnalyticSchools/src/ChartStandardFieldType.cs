/*
 * Names the standard segment kinds of a chart of accounts, such as fund, object and program, with
 * END after the last real member.
 */
#region

using System;

#endregion

namespace Analytic.Schools
{
    public enum ChartStandardFieldType
    {
        None,
        Fund,
        Object,
        Program,
        Location,
        Resource,
        Goal,
        Function,
        Year,
        Responsibility,
        Control,
        Manager,
        Account,
        BudgetCode,
        OrgBudget,

        END
    }
}
