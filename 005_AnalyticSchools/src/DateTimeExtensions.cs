/*
 * Extension overloads that fill in the standard format string and default date. A date equal to
 * that default yields an empty string instead of being formatted.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public static class DateTimeExtensions
    {
        public static string GetDateString(this DateTime date)
        {
            return date.GetDateString(StandardValues.DateFormatString);
        }

        public static string GetDateString(this DateTime date, string format)
        {
            return date.GetDateString(StandardValues.DefaultDate, format);
        }

        public static string GetDateString(this DateTime date, DateTime defaultDate, string format)
        {
            if (date == defaultDate)
                return "";
            return date.ToString(format);
        }
    }
}
