/*
 * Describes a scheduled task (action, districts, frequency, day, time, active flag) together with
 * its run log. It encodes to a MsgDataMap in which the log items are nested as an array under
 * "LogItemArray". Decoding resets the task, reads the scalar fields, and then replaces LogItems
 * with a list decoded from that array. Encoding builds the array with CreateFromObjects.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class SchedulerTask : IMsgEncodable
    {
        #region public properties
        public int TaskID { get; set; } = 0;

        public string Description { get; set; } = "";

        public string Action { get; set; } = "";
        
        public string Districts { get; set; } = "";

        public string Frequency { get; set; } = "";

        public int Day { get; set; } = 0;

        public string Time { get; set; } = "";

        public bool IsActive { get; set; } = false;

        /// <summary>
        /// MsgDecode assigns a new list here. Because Clear first empties the old list in place, a
        /// reference held to the old list ends up empty rather than seeing the new items.
        /// </summary>
        public List<SchedulerLogItem> LogItems { get; set; } = new List<SchedulerLogItem>();
        #endregion

        #region public constructors
        public SchedulerTask()
        {
            Clear();
        }
        #endregion

        #region public methods
        public void Clear()
        {
            TaskID = 0;
            Description = "";
            Action = "";
            Districts = "";
            Frequency = "";
            Day = 0;
            Time = "";
            IsActive = false;
            // Empties the existing list instance, so anyone sharing this list sees it emptied too.
            LogItems.Clear();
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

            TaskID      = map.GetValue("TaskID"      , TaskID);
            Description = map.GetValue("Description" , Description);
            Action      = map.GetValue("Action"      , Action);
            Districts   = map.GetValue("Districts"   , Districts);
            Frequency   = map.GetValue("Frequency"   , Frequency);
            Day         = map.GetValue("Day"         , Day);
            Time        = map.GetValue("Time"        , Time);
            IsActive    = map.GetValue("IsActive"    , IsActive);

            // GetArray can return null when the key is absent.
            MsgDataArray? array = map.GetArray("LogItemArray");

#pragma warning disable CS8073 // The result of the expression is always the same since a value of this type is never equal to 'null'
            // A missing array gives an empty list, so LogItems is never left null after decoding.
            LogItems = array?.DecodeToList<SchedulerLogItem>() ?? new List<SchedulerLogItem>();
#pragma warning restore CS8073 // The result of the expression is always the same since a value of this type is never equal to 'null'
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("TaskID"       , TaskID);
            map.PutValue("Description"  , Description);
            map.PutValue("Action"       , Action);
            map.PutValue("Districts"    , Districts);
            map.PutValue("Frequency"    , Frequency);
            map.PutValue("Day"          , Day);
            map.PutValue("Time"         , Time);
            map.PutValue("IsActive"     , IsActive);
            map.PutItem("LogItemArray"  , MsgDataArray.CreateFromObjects<SchedulerLogItem>(LogItems));

            return map;
        }
        #endregion
    }
}
