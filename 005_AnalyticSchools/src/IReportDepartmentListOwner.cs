/*
 * Exposes the list of department names that an object holds.
 */
using System.Collections.Generic;

namespace Analytic.Schools
{
    public interface IReportDepartmentListOwner
    {
        List<string> Departments { get; }
    }
}
