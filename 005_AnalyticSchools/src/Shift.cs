/*
 * Models a work shift: a name, optional start, end and break times, seven day flags in
 * Sunday-first order, a substitute flag, and audit fields. Minute totals are computed on demand
 * from the times. Days travel in the message as the two-letter codes from DayEncodings, and are
 * read back by searching the text for each code. Clone copies each field into a new Shift, with
 * its own day array.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Shift : IMsgEncodable, ICloneable
    {
        #region private members
        /// <summary>
        /// Index order matches DaysSelected: 0 is "SU" and 6 is "SA".
        /// </summary>
        public static readonly string[] DayEncodings = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };
        #endregion

        #region public properties
        public string Name { get; set; } = "";

        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        public TimeSpan? BreakStartTime { get; set; }
        public TimeSpan? BreakEndTime { get; set; }

        /// <summary>
        /// Clear resets this array in place, but MsgDecode replaces it with a new array from
        /// DecodeDays.
        /// </summary>
        public bool[] DaysSelected { get; set; } = new bool[7];

        public bool IsSubstituteRequired { get; set; } = false;

        public DateTime Timestamp { get; set; }

        public string UserID { get; set; } = "";

        /// <summary>
        /// Only checks that both break times are present. It does not check that the start comes
        /// before the end.
        /// </summary>
        public bool IsBreakTimeValid
        {
            get
            {
                return BreakStartTime != null && BreakEndTime != null;
            }
        }
        
        public int TotalShiftMinutes
        {
            get { return GetMinuteDifference(StartTime, EndTime); }
        }

        /// <summary>
        /// Gives 0 when either break time is missing or the start is not before the end.
        /// </summary>
        public int TotalBreakMinutes
        {
            get { return GetMinuteDifference(BreakStartTime, BreakEndTime); }
        }
        #endregion

        #region public constructors
        public Shift()
        {
            Clear();
        }

        /// <summary>
        /// Clear is not called directly, but MsgDecode calls it before reading.
        /// </summary>
        public Shift(MsgData data)
        {
            MsgDecode(data);
        }
        #endregion

        #region public methods
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Timestamp and UserID are not reset here. They keep their values until MsgDecode or an
        /// assignment changes them.
        /// </summary>
        public void Clear()
        {
            Name = "";

            for (int i = 0; i < 7; i += 1)
            {
                DaysSelected[i] = false;
            }

            StartTime = null;
            EndTime = null;
            BreakStartTime = null;
            BreakEndTime = null;
            IsSubstituteRequired = false;
        }

        /// <summary>
        /// The clone gets its own DaysSelected array filled element by element, so changing a day
        /// on the copy does not affect the original.
        /// </summary>
        public object Clone()
        {
            // Implement copy members
            Shift shift = new Shift
            {
                Name = Name
            };

            for (int i = 0; i < 7; i += 1)
            {
                shift.DaysSelected[i] = DaysSelected[i];
            }

            shift.StartTime = StartTime;
            shift.EndTime = EndTime;
            shift.BreakStartTime = BreakStartTime;
            shift.BreakEndTime   = BreakEndTime  ;
            shift.IsSubstituteRequired = IsSubstituteRequired;
            shift.UserID = UserID;
            shift.Timestamp = Timestamp;

            return shift;
        }

        /// <summary>
        /// Only the Hours and Minutes components are used, so seconds and any whole days are
        /// ignored. For example, 08:30 to 12:15 gives 735 - 510 = 225. A range that crosses
        /// midnight, such as 22:00 to 06:00, gives 0 because the start is not before the end.
        /// </summary>
        public static int GetMinuteDifference(TimeSpan? startTime, TimeSpan? endTime)
        {
            if (startTime == null)
            {
                return 0;
            }

            if (endTime == null)
            {
                return 0;
            }

            if (startTime >= endTime)
            {
                return 0;
            }

            int startMinutes = (int)(startTime.Value.Hours * 60 + startTime.Value.Minutes);
            int endMinutes   = (int)(endTime.Value.Hours   * 60 + endTime.Value.Minutes);

            return endMinutes - startMinutes;
        }

        /// <summary>
        /// Expects at least seven entries. The codes of the selected days are collected in
        /// Sunday-first order and then passed to the ToString(",") extension.
        /// </summary>
        public static string EncodeDays(bool[] days)
        {
            List<string> dayStringList = new List<string>();

            for (int i = 0; i < 7; i += 1)
            {
                if (days[i])
                {
                    dayStringList.Add(DayEncodings[i]);
                }
            }

            return dayStringList.ToString(",");
        }

        /// <summary>
        /// Uses a case-sensitive substring search for each code, so order and separators do not
        /// matter. For example, "FR,MO" sets Monday and Friday, and "" sets no day.
        /// </summary>
        public static bool[] DecodeDays(string encoding)
        {
            bool[] days = new bool[7];

            for (int i = 0; i < 7; i += 1)
            {
                days[i] = false;
            }

            for (int i = 0; i < 7; i += 1)
            {
                if (encoding.Contains(DayEncodings[i]))
                {
                    days[i] = true;
                }
            }

            return days;
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Name", Name);
            map.PutValue("Days", EncodeDays(DaysSelected));
            map.PutValue("StartTime", StartTime);
            map.PutValue("EndTime", EndTime);
            map.PutValue("BreakStartTime", BreakStartTime);
            map.PutValue("BreakEndTime", BreakEndTime);
            map.PutValue("IsSubstituteRequired", IsSubstituteRequired);
            map.PutValue("UserID", UserID);
            map.PutValue("Timestamp", Timestamp);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            // Must be a map
            MsgDataMap? map = data as MsgDataMap;
            
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Name = map.GetValue("Name", Name);
            // A missing "Days" key decodes "" and so leaves all seven days unselected.
            DaysSelected = DecodeDays(map.GetValue("Days", ""));
            StartTime = map.GetValue("StartTime", StartTime);
            EndTime = map.GetValue("EndTime", EndTime);
            BreakStartTime = map.GetValue("BreakStartTime", BreakStartTime);
            BreakEndTime = map.GetValue("BreakEndTime", BreakEndTime);
            IsSubstituteRequired = map.GetValue("IsSubstituteRequired", IsSubstituteRequired);
            UserID = map.GetValue("UserID", UserID);
            Timestamp = map.GetValue("Timestamp", Timestamp);
        }
        #endregion
    }
}
