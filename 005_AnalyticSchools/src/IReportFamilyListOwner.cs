/*
 * Exposes the list of family names that an object holds.
 */
using System.Collections.Generic;

namespace Analytic.Schools
{
    public interface IReportFamilyListOwner
    {
        List<string> Families { get; }
    }
}
