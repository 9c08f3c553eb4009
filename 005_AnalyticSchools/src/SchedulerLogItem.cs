/*
 * Records one run of a scheduled task: log id, task id, database, run time, success flag and extra
 * text. It converts that record to and from a MsgDataMap using the keys "LogId" and "TaskId",
 * whose spelling must match exactly on both sides.
 */
using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    public class SchedulerLogItem : IMsgEncodable
    {
        #region public properties
        public int LogID { get; set; } = 0;

        public int TaskID { get; set; } = 0;

        public string Database { get; set; } = "";

        public DateTime RunDate { get; set; }

        public bool IsSuccess { get; set; } = false;
        
        public string ExtraData { get; set; } = "";
        #endregion

        #region public constructors
        /// <summary>
        /// Clear is not called here, so RunDate starts as default(DateTime) rather than
        /// StandardValues.DefaultDate until Clear or MsgDecode runs.
        /// </summary>
        public SchedulerLogItem()
        {
        }
        #endregion

        #region public methods
        public void Clear()
        {
            LogID = 0;
            TaskID = 0;
            Database = "";
            RunDate = StandardValues.DefaultDate;
            IsSuccess = false;
            ExtraData = "";
        }

        public void MsgDecode(MsgData data)
        {
            // Resetting first means any key missing from the map falls back to the cleared value,
            // not to a value left over from an earlier decode.
            Clear();

            // Must be a map
            MsgDataMap? map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            LogID     = map.GetValue( "LogId"    , LogID);
            TaskID    = map.GetValue( "TaskId"   , TaskID);
            Database  = map.GetValue( "Database" , Database);
            RunDate   = map.GetValue( "RunDate"  , RunDate);
            IsSuccess = map.GetValue( "IsSuccess", IsSuccess);
            ExtraData = map.GetValue( "ExtraData", ExtraData);
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("LogId"    , LogID);
            map.PutValue("TaskId"   , TaskID);
            map.PutValue("Database" , Database);
            map.PutValue("RunDate"  , RunDate);
            map.PutValue("IsSuccess", IsSuccess);
            map.PutValue("ExtraData", ExtraData);

            return map;
        }
        #endregion
    }
}
