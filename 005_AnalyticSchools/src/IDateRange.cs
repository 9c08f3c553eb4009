/*
 * Contract for objects that carry a settable start date and end date.
 */
#region

using System;

#endregion

namespace Analytic.Schools
{
    public interface IDateRange
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
    }
}
