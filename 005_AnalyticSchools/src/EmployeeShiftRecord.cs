using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents a shift that was assigned to an employee for a given date range
    /// </summary>
    public class EmployeeShiftRecord : IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// The ID of the position
        /// </summary>
        public int PositionID { get; set; }

        /// <summary>
        /// The name of the shift assigned to the position
        /// </summary>
        public string ShiftName { get; set; } = "";

        /// <summary>
        /// The definition of the position for this year
        /// </summary>
        public string Definition { get; set; } = "";

        /// <summary>
        /// The flag that indicates that this shift is custom, which means that
        /// the properties of it are not dependent on the current state of the
        /// shift selected by the ShiftName property, and custom times are used
        /// </summary>
        public bool IsCustomShift { get; set; }

        /// <summary>
        /// The date range of the shift
        /// </summary>
        public DateRange Dates { get; set; } = new DateRange();

        /// <summary>
        /// The list of days this shift is active in
        /// </summary>
        public bool[] DaysSelected { get; set; } = new bool[7];

        /// <summary>
        /// The starting time of the shift (if a custom shift)
        /// </summary>
        public TimeSpan? StartTime { get; set; }

        /// <summary>
        /// The ending time of the shift (if a custom shift)
        /// </summary>
        public TimeSpan? EndTime { get; set; }

        /// <summary>
        /// The breaking starting time of the shift (if not a custom shift, this is
        /// a calculated value, not set from custom times)
        /// </summary>
        public TimeSpan? BreakStartTime { get; set; }

        /// <summary>
        /// The breaking ending time of the shift (if not a custom shift, this is
        /// a calculated value, not set from custom times)
        /// </summary>
        public TimeSpan? BreakEndTime { get; set; }

        /// <summary>
        /// The total number of minutes in the shift (if not a custom shift, this is
        /// a calculated value, not set from custom times)
        /// </summary>
        public int ShiftMinutes { get; set; }

        /// <summary>
        /// The total number of minutes of breaks in the shift (if not a custom shift, this is
        /// a calculated value, not set from custom times)
        /// </summary>
        public int BreakMinutes { get; set; }

        /// <summary>
        /// The flag that indicates that a substitute is required for this position
        /// during this shift
        /// </summary>
        public bool IsSubstituteRequired { get; set; }

        /// <summary>
        /// The total work hours in the shift (if not a custom shift, this is
        /// a calculated value, not set from custom times)
        /// </summary>
        public double WorkHours { get; set; }

        /// <summary>
        /// The hours per day during this shift
        /// </summary>
        public double HoursPerDay { get; set; }

        /// <summary>
        /// The difference of HoursPerDay with 8 (either 0, - or +)
        /// </summary>
        public double HourDifference { get; set; }

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Construct a new empty employee shift record
        /// </summary>
        public EmployeeShiftRecord()
        {
            Clear();
        }

        /// <summary>
        /// Reset all properties of this object to their initial values
        /// </summary>
        public void Clear()
        {
            PositionID                          = 0;
            ShiftName                           = "";
            Definition                          = "";
            IsCustomShift                       = false;

            Dates                               = new DateRange();

            for (int i = 0; i < 7; ++i)
            {
                DaysSelected[i] = false;
            }

            StartTime                           = null;
            EndTime                             = null;
            BreakStartTime                      = null;
            BreakEndTime                        = null;

            IsSubstituteRequired                = false;

            ShiftMinutes                        = 0;
            BreakMinutes                        = 0;
            WorkHours                           = 0.0;

            HoursPerDay                         = -1.0;
            HourDifference                      =  0.0;
        }

        // (IMsgEncodable) ---------------------------------------------------

        /// <summary>
        /// (IMsgEncodable) - Encode
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("PosnID", PositionID);
            map.PutValue("Definition", Definition);
            map.PutValue("Shift", ShiftName);
            map.PutValue("IsCustomShift", IsCustomShift);
            map.PutValue("StartDate", Dates.StartDate);
            map.PutValue("EndDate", Dates.EndDate);
            map.PutValue("Days", Shift.EncodeDays(DaysSelected));
            map.PutValue("ShiftStartTime", StartTime);
            map.PutValue("ShiftEndTime", EndTime);
            map.PutValue("BreakStartTime", BreakStartTime);
            map.PutValue("BreakEndTime", BreakEndTime);
            map.PutValue("ShiftMinutes", ShiftMinutes);
            map.PutValue("BreakMinutes", BreakMinutes);
            map.PutValue("WorkHours", WorkHours);
            map.PutValue("SubstituteRequired", IsSubstituteRequired);
            map.PutValue("HoursPerDay", HoursPerDay);
            map.PutValue("HourDifference", HourDifference);

            return map;
        }

        /// <summary>
        /// (IMsgEncodable) - Decode the specified encoded message
        /// </summary>
        /// <param name="data">The encoded message</param>
        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap? map = data as MsgDataMap;

            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            PositionID                          = map.GetValue("PosnID", PositionID);
            Definition                          = map.GetValue("Definition", Definition);
            ShiftName                           = map.GetValue("Shift", ShiftName);
            IsCustomShift                       = map.GetValue("IsCustomShift", IsCustomShift);

            DateTime                  startDate = map.GetValue("StartDate", Dates.StartDate);
            DateTime                    endDate = map.GetValue("EndDate", Dates.EndDate);
            Dates                               = new DateRange(startDate, endDate);

            DaysSelected                        = Shift.DecodeDays(map.GetValue("Days", ""));

            StartTime                           = map.GetValue("ShiftStartTime", StartTime);
            EndTime                             = map.GetValue("ShiftEndTime", EndTime);
            BreakStartTime                      = map.GetValue("BreakStartTime", BreakStartTime);
            BreakEndTime                        = map.GetValue("BreakEndTime", BreakEndTime);

            ShiftMinutes                        = map.GetValue("ShiftMinutes", ShiftMinutes);
            BreakMinutes                        = map.GetValue("BreakMinutes", BreakMinutes);
            WorkHours                           = map.GetValue("WorkHours", WorkHours);

            IsSubstituteRequired                = map.GetValue("SubstituteRequired", IsSubstituteRequired);

            HoursPerDay                         = map.GetValue("HoursPerDay", HoursPerDay);
            HourDifference                      = map.GetValue("HourDifference", HourDifference);
        }
    }
}
