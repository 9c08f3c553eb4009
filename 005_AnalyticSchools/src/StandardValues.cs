/*
 * Shared constants for dates, format strings, numeric ceilings and the cache path. Each
 * expression-bodied property builds its value on every read, so the list property returns a fresh
 * instance, and a caller can change it without affecting other callers.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;

#endregion

namespace Analytic.Schools
{
    public static class StandardValues
    {
        /// <summary>
        /// DefaultDate and MinDate hold the same value, as do DefaultMaxDate and MinimumMaxDate.
        /// </summary>
        public static DateTime DefaultDate => new DateTime(1900, 1, 1);

        public static DateTime MinDate => new DateTime(1900, 1, 1);

        public static DateTime DefaultMaxDate => new DateTime(2050, 1, 1);

        public static DateTime MinimumMaxDate => new DateTime(2050, 1, 1);

        public static string DateFormatString => "MM/dd/yyyy";

        public static string DateTimeFormatString => "MM/dd/yyyy h:mm:ss tt";

        public static string ShortTimeFormatString => "h:mm tt";

        public static string JsonDateFormatString => "yyyy-MM-dd";

        public static string ShortDateFormatString => "MM/dd/yy";

        /// <summary>
        /// Example: 1234567.5 formats as "1,234,567.50".
        /// </summary>
        public static string CurrencyFormatString => "#,#0.00";

        /// <summary>
        /// "F4" gives four decimals; for example, 0.5 becomes "0.5000".
        /// </summary>
        public static string FteFormatString => "F4";

        public static string HoursFormatString => "F4";

        public static string CachePath
        {
            get
            {
                // Builds the folder under the per-user local application data path with a
                // backslash separator. It creates the folder when missing, so every read may touch
                // the disk.
                string tempPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Analytic\Cache";
                //make sure directory exists
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }
                return tempPath;
            }
        }

        public static string MsgNullValue => "#NULL";

        /// <summary>
        /// The int, double and decimal ceilings share the value one billion.
        /// </summary>
        public static int MaxInt => 1000000000;

        public static double MaxDouble => 1000000000;

        public static decimal MaxDecimal => 1000000000;
        
        public static List<string> ProductionServers =>
            new List<string>
            {
                "app.example:9009",
            };

        /// <summary>
        /// Settable at run time, unlike the computed members above.
        /// </summary>
        public static string AutoLoginString { get; set; } = "#AUTOLOGIN";
    }
}
