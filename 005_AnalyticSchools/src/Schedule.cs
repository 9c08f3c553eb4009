/*
 * Holds a named schedule with a fiscal-year day calendar and twelve payroll-month flags, and
 * converts it to and from a MsgDataMap. The calendar travels as one string: EncodeCalendar writes
 * a version prefix and '|', then 372 day symbols (12 months of 31 slots each, in fiscal order
 * starting with July), then the year digits. DecodeCalendar reads either the version 1 or version
 * 2 layout back into a Calendar. Payroll months travel as a 12-character string in which only 'W'
 * survives encoding. CountDays asks the Calendar to count matching days over the fiscal year that
 * contains the as-of date held in SystemValues.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

using Analytic.Engine;

namespace Analytic.Schools
{
    public class Schedule : IMsgEncodable
    {
        #region private members
        /// <summary>
        /// Written as the prefix of every encoded calendar. DecodeCalendar understands versions 1
        /// and 2.
        /// </summary>
        private const int CalendarVersion = 2;
        #endregion

        #region public properties
        public string Name { get; set; } = "";

        public string Description { get; set; } = "";

        public DateTime InactiveDate { get; set; }

        public DateTime Timestamp { get; set; }

        public string UserID { get; set; } = "";

        public string VacationRateCode { get; set; } = "";

        public decimal Months { get; set; }

        public Calendar Calendar { get; set; } = new Calendar();

        public string Period { get; set; } = "";

        /// <summary>
        /// Clear fills all 12 slots with spaces. After MsgDecode the array comes from
        /// DecodePayrollMonths, so it has at least 12 entries.
        /// </summary>
        public char[] PayrollMonths { get; set; } = new char[12];

        /// <summary>
        /// Last calendar text seen. Clear sets it from the fresh Calendar, and MsgDecode passes it
        /// to GetValue as the fallback for "Calendar". From the MsgData constructor it starts as
        /// "", and DecodeCalendar("") splits into one part and returns an empty Calendar.
        /// </summary>
        private string CalendarString { get; set; } = "";
        #endregion

        #region public constructors
        public Schedule()
        {
            Clear();
        }

        /// <summary>
        /// Clear is not called first, so the property initializers are the fallbacks. For example,
        /// a missing InactiveDate stays default(DateTime) here, whereas Clear would set
        /// StandardValues.DefaultMaxDate.
        /// </summary>
        public Schedule(MsgData data)
        {
            MsgDecode(data);
        }
        #endregion

        #region public methods
        public override string ToString()
        {
            return Name;
        }

        public void Clear()
        {
            Name                = "";
            Description         = "";
            InactiveDate        = StandardValues.DefaultMaxDate;
            Timestamp           = StandardValues.DefaultDate;
            UserID              = "";
            VacationRateCode    = "";
            Months              = 0;
            Period              = "";

            for (int i = 0; i < 12; i += 1)
            {
                PayrollMonths[i] = ' ';
            }

            Calendar            = new Calendar();
            // Keeps CalendarString in step with the new empty Calendar. A later MsgDecode without
            // a "Calendar" key then rebuilds an empty calendar.
            CalendarString      = EncodeCalendar(Calendar);
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Name"              , Name);
            map.PutValue("Description"       , Description);
            map.PutValue("InactiveDate"      , InactiveDate);
            map.PutValue("Timestamp"         , Timestamp);
            map.PutValue("UserID"            , UserID);
            map.PutValue("VacationRateCode"  , VacationRateCode);
            map.PutValue("Months"            , Months);
            map.PutValue("Period"            , Period);
            // Encodes from the Calendar property, not CalendarString, so edits made to Calendar
            // after decoding are what get sent.
            map.PutValue("Calendar"          , EncodeCalendar(Calendar));
            map.PutValue("PayrollMonths"     , EncodePayrollMonths(PayrollMonths));

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            // Only a map can hold these fields. Any other MsgData causes MsgDecodeTypeException to
            // be thrown before any property is touched.
            MsgDataMap? map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Name                = map.GetValue("Name"              , Name);
            Description         = map.GetValue("Description"       , Description);
            InactiveDate        = map.GetValue("InactiveDate"      , InactiveDate);
            Timestamp           = map.GetValue("Timestamp"         , Timestamp);
            UserID              = map.GetValue("UserID"            , UserID);
            VacationRateCode    = map.GetValue("VacationRateCode"  , VacationRateCode);
            Months              = map.GetValue("Months"            , Months);
            CalendarString      = map.GetValue("Calendar"          , CalendarString);
            Period              = map.GetValue("Period"            , Period);

            // Runs after CalendarString has been read, so the Calendar reflects the received text,
            // or the previous text if the key was absent.
            Calendar            = DecodeCalendar(CalendarString);
            // The "" fallback means a missing key gives twelve spaces, with no month flagged.
            PayrollMonths       = DecodePayrollMonths(map.GetValue("PayrollMonths", ""));
        }

        /// <summary>
        /// A null calendar is encoded as an empty one. Every day slot yields exactly one character:
        /// '.' when the day data is empty or starts with a space, otherwise the first character of
        /// the day data. Any further characters are dropped.
        /// </summary>
        public static string EncodeCalendar(Calendar calendar)
        {
            if (calendar is null)
            {
                calendar = new Calendar();
            }

            string calendarString = "";

            for (int month = 1; month <= 12; month += 1)
            {
                // All 31 days are written for every month, including days that do not exist in
                // shorter months. This fixes the layout so that fiscal month m, day d always sits
                // at position (m-1)*31+(d-1).
                for (int day = 1; day <= 31; day += 1)
                {
                    // July (7) is the first month of the fiscal year
                    // So, 1=>7, 2=>8, 12=>6
                    string dayData = calendar.GetDayData((month + 5) % 12 + 1, day);

                    if (dayData.Length == 0)
                    {
                        calendarString += ".";
                    }
                    else
                    {
                        calendarString += ((dayData[0] == ' ') ? '.' : dayData[0]).ToString();
                    }
                }
            }

            // The year is appended with no separator. The decoder finds it as whatever follows
            // position 372.
            calendarString += calendar.Year.ToString();

            return CalendarVersion.ToString() + "|" + calendarString;
        }

        /// <summary>
        /// Returns an empty Calendar when the text has no '|'. A prefix that is not numeric makes
        /// int.Parse throw a FormatException.
        /// </summary>
        public static Calendar DecodeCalendar(string calendarString)
        {
            string[] dataArray = calendarString.Split('|');

            if (dataArray.Length < 2)
            {
                return new Calendar();
            }

            int version = int.Parse(dataArray[0]);
            // Only the part between the first and second '|' is used. Anything after a second '|'
            // is ignored.
            calendarString = dataArray[1];

            switch (version)
            {
                // Version 1 must be exactly 372 symbols and carries no year, so any other length
                // gives an empty Calendar and Year is forced to 0.
                case 1:
                    if (calendarString.Length != 372)
                    {
                        return new Calendar();
                    }

                    Calendar calendarV1 = new Calendar();

                    for (int month = 1; month <= 12; month += 1)
                    {
                        for (int day = 1; day <= 31; day += 1)
                        {
                            // Worked example: fiscal month 2, day 3 reads index 31+2 = 33 and is
                            // stored in calendar month (2+5)%12+1 = 8.
                            string daySymbol = calendarString.Substring((month - 1) * 31 + (day - 1), 1);

                            // Reverses the encoder, which writes '.' for a blank day.
                            if (daySymbol == ".")
                            {
                                daySymbol = " ";
                            }

                            // July (7) is the first month of the fiscal year
                            // So, 1=>7, 2=>8, 12=>6
                            calendarV1.SetDayData((month + 5) % 12 + 1, day, daySymbol);
                        }
                    }

                    calendarV1.Year = 0;

                    return calendarV1;

                // Version 2 accepts 372 or more characters. Anything past the day symbols is
                // treated as the year.
                case 2:
                    if (calendarString.Length < 372)
                    {
                        return new Calendar();
                    }

                    Calendar calendarV2 = new Calendar();

                    for (int month = 1; month <= 12; month += 1)
                    {
                        for (int day = 1; day <= 31; day += 1)
                        {
                            string daySymbol = calendarString.Substring((month - 1) * 31 + (day - 1), 1);

                            if (daySymbol == ".")
                            {
                                daySymbol = " ";
                            }

                            // July (7) is the first month of the fiscal year
                            // So, 1=>7, 2=>8, 12=>6
                            calendarV2.SetDayData((month + 5) % 12 + 1, day, daySymbol);
                        }
                    }

                    if (calendarString.Length > 372)
                    {
                        string yearString = calendarString.Substring(372, calendarString.Length - 372);
                        // If the year text does not parse, the result is 0. For example, trailing
                        // "x1" gives Year 0.
                        int.TryParse(yearString, out int year);

                        calendarV2.Year = year;
                    }

                    return calendarV2;

                // Unknown versions give an empty Calendar rather than throwing.
                default:
                    return new Calendar();
            }
        }

        /// <summary>
        /// Pads with spaces to 12 characters but never trims. For example, "W" gives 'W' followed
        /// by 11 spaces, and a 14-character string gives 14 entries.
        /// </summary>
        public static char[] DecodePayrollMonths(string payrollMonthString)
        {
            payrollMonthString = payrollMonthString.PadRight(12, ' ');

            return payrollMonthString.ToCharArray();
        }

        /// <summary>
        /// Only 'W' is kept and every other character becomes a space. At most 12 entries are read,
        /// and shorter arrays are padded, so the result is always 12 characters. For example,
        /// ['W','x'] gives "W" followed by 11 spaces.
        /// </summary>
        public static string EncodePayrollMonths(char[] payrollMonths)
        {
            StringBuilder encodedMonths = new StringBuilder();

            for (int i = 0; i < 12 && i < payrollMonths.Length; i += 1)
            {
                if (payrollMonths[i] == 'W')
                {
                    encodedMonths.Append(payrollMonths[i]);
                }
                else
                {
                    encodedMonths.Append(' ');
                }
            }

            return encodedMonths.ToString().PadRight(12, ' ');
        }

        /// <summary>
        /// Returns 0 when no AsOfDate is set. Otherwise the stored value is cast to DateTime, and
        /// Calendar.CountDays does the matching between the fiscal year start and end that surround
        /// that date.
        /// </summary>
        public decimal CountDays(string matchString)
        {
            if (SystemValues.Items.ContainsKey(SystemValueKeys.AsOfDate))
            {
                DateTime asOfDate = (DateTime)SystemValues.Items[SystemValueKeys.AsOfDate];

                DateTime startDate = DateUtilities.FiscalYearStart(asOfDate);
                DateTime endDate = DateUtilities.FiscalYearEnd(asOfDate);

                return Calendar.CountDays(matchString, startDate, endDate);
            }

            return 0;
        }
        #endregion
    }
}
