/*
 * Converts between nullable time-of-day values and short time text.
 */
#region

using System;

#endregion

namespace Analytic.Schools
{
    public static class TimeUtilities
    {
        public static string ConvertTimeSpanToShortString(TimeSpan? timeSpan)
        {
            if (!timeSpan.HasValue)
            {
                return "";
            }

            // Adding the span to today's midnight lets DateTime apply "h:mm tt"; for example,
            // 13:30 gives "1:30 PM". A span of a day or more wraps into the next day's time.
            DateTime currentDate = DateTime.Today;

            currentDate = currentDate.Add(timeSpan.Value);

            return currentDate.ToString(StandardValues.ShortTimeFormatString);
        }

        public static TimeSpan? ParseTime(string s)
        {
            // Keeps only the time-of-day part of DateUtilities.ParseTime's result.
            return (DateUtilities.ParseTime(s)).TimeOfDay;
        }

    }
}
