/*
 * Records one archive entry (year, key, description, type, entry count and timestamp) and
 * round-trips it through a message map. The constructor and MsgDecode both go through Clear, so a
 * fresh or decoded archive starts from zeros, empty strings and StandardValues.DefaultDate.
 */
using System;

namespace Analytic.Schools
{
    public class Archive: Analytic.Engine.IMsgEncodable
    {


        // Properties ------------------------------------------------
        //
        /// <summary>
        /// Year
        /// </summary>
        public int Year { get; set; }


        /// <summary>
        /// Key
        /// </summary>
        public string Key { get; set; } = "";


        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; } = "";


        /// <summary>
        /// Type
        /// </summary>
        public string Type { get; set; } = "";


        /// <summary>
        /// Entries
        /// </summary>
        public int Entries { get; set; }


        /// <summary>
        /// Timestamp
        /// </summary>
        public DateTime Timestamp { get; set; }


        // Methods ---------------------------------------------------
        // 
        /// <summary>
        /// Constructor
        /// </summary>
        public Archive()
        {
            // Timestamp has no inline initializer, so this call is what gives it
            // StandardValues.DefaultDate.
            Clear();
        }


        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            Year = 0;
            Key = "";
            Description = "";
            Type = "";
            Entries = 0;
            Timestamp = StandardValues.DefaultDate;
        }


        /// <summary>
        /// MsgEncode
        /// </summary>
        /// <returns></returns>
        public Engine.MsgData MsgEncode()
        {
            // The key strings here are read back by MsgDecode and must stay in step with it.
            Engine.MsgDataMap map = new Engine.MsgDataMap();
            map.PutValue("Year", Year);
            map.PutValue("Key", Key);
            map.PutValue("Description", Description);
            map.PutValue("Type", Type);
            map.PutValue("Entries", Entries);
            map.PutValue("Timestamp", Timestamp);
            return map;
        }


        /// <summary>
        /// MsgDecode
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="Engine.MsgDataTypeException">Thrown if data is not MsgDataMap</exception>
        public void MsgDecode(Engine.MsgData data)
        {
            // Clear runs before the type check, so even a non-map input leaves the archive reset
            // when MsgDataTypeException is thrown; it also makes each fallback below the cleared
            // value.
            Clear();
            if (data as Engine.MsgDataMap is not Engine.MsgDataMap map)
                throw new Engine.MsgDataTypeException(GetType().Name);
            
            Year = map.GetValue("Year", Year);
            Key = map.GetValue("Key", Key);
            Description = map.GetValue("Description", Description);
            Type = map.GetValue("Type", Type);
            Entries = map.GetValue("Entries", Entries);
            Timestamp = map.GetValue("Timestamp", Timestamp);
        }
    }
}
