/*
 * Holds a clone name, version and year, and a flag saying whether that year is the current one,
 * and converts them to and from a message map.
 */
using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    public class CloneVersionYear : IMsgEncodable
    {
        public string Clone { get; set; } = "";
        public int Year { get; set; }
        public string Version { get; set; } = "";
        public bool IsCurrentYear { get; set; }

        public CloneVersionYear() { }
        /// <summary>
        /// isCurrentYear is optional and defaults to false.
        /// </summary>
        public CloneVersionYear(string clone, string version, int year, bool isCurrentYear=false)
        {
            Clone = clone;
            Version = version;
            Year = year;
            IsCurrentYear = isCurrentYear;
        }


        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Clone", Clone);
            map.PutValue("Version", Version);
            map.PutValue("Year", Year);
            map.PutValue("IsCurrentYear", IsCurrentYear);

            return map;
        }


        public void MsgDecode(MsgData data)
        {
            // Only these three are reset before reading; IsCurrentYear is not, so it reads back
            // with whatever value the instance held before.
            Clone = "";
            Version = "";
            Year = 0;

            MsgDataMap map = data as MsgDataMap;

            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            Clone = map.GetValue("Clone", Clone);
            Version = map.GetValue("Version", Version);
            Year = map.GetValue("Year", Year);
            IsCurrentYear = map.GetValue("IsCurrentYear", IsCurrentYear);
        }
    }
}
