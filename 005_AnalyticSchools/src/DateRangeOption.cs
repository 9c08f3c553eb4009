using System;

namespace Analytic.Schools
{
    public enum DateRangeOption
    {
        /// <summary>
        /// Use all data.
        /// </summary>
        All,
        /// <summary>
        /// Use data for the current year.
        /// </summary>
        YearToDate,
        /// <summary>
        /// Use data in a specified range.
        /// </summary>
        Range
    }
}
