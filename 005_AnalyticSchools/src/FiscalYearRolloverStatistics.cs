using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Used to keep track of statistics about positions when we do a rollover
    /// </summary>
    public class FiscalYearRolloverStatistics : IMsgEncodable
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FiscalYearRolloverStatistics()
        {
        }

        /// <summary>
        /// Keep track of the job group/class statistics in the old year
        /// This is a calculation of the number of positions per model 
        /// instruction code as well as any reserves for start pay or PE control moves
        /// </summary>
        public Dictionary<string, JobGroupStatistics> JobGroupStatistics { get; set; } = new Dictionary<string, JobGroupStatistics>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Keep track of the number of positions in the old year
        /// </summary>
        public int OldYearPositionCount { get; set; }

        /// <summary>
        /// Keep track of the number of positions in the new year
        /// </summary>
        public int NewYearPositionCount { get; set; }

        /// <summary>
        /// A list of positions from the new year that we're going to delete since they were duplicated 
        /// into the old year and therefore aren't needed in the new year
        /// </summary>
        public List<Position> PositionsToDelete { get; set; } = new List<Position>();

        /// <summary>
        /// Resets all the data in this class
        /// </summary>
        public void Clear()
        {
            JobGroupStatistics.Clear();
            PositionsToDelete.Clear();
        }

        /// <summary>
        /// Decodes this object from a message format
        /// </summary>
        /// <param name="data"></param>
        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap map = data as MsgDataMap;

            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            OldYearPositionCount = map.GetValue("OldYearPositionCount", OldYearPositionCount);
            NewYearPositionCount = map.GetValue("NewYearPositionCount", NewYearPositionCount);

            MsgDataArray jobGroupArray = map.GetArray("JobGroupArray");
            if (jobGroupArray != null)
            {
                foreach (MsgDataMap mapChild in jobGroupArray.Cast<MsgDataMap>())
                {
                    string jobGroup = mapChild.GetValue("JobGroup", "");
                    var jps = new JobGroupStatistics();
                    mapChild.DecodeObject("Stats", jps);
                    JobGroupStatistics[jobGroup] = jps;
                }
            }

            var deletedPositionArray = map.GetArray("DeletingPositionsArray");
            if (deletedPositionArray != null)
            {
                foreach (MsgData dataChild in deletedPositionArray)
                {
                    var position = new Position();
                    position.MsgDecode(dataChild);
                    PositionsToDelete.Add(position);
                }
            }
        }

        /// <summary>
        /// Encodes this object into a message format
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("OldYearPositionCount", OldYearPositionCount);
            map.PutValue("NewYearPositionCount", NewYearPositionCount);

            MsgDataArray jobGroupArray = new MsgDataArray();
            map.PutItem("JobGroupArray", jobGroupArray);

            foreach (KeyValuePair<string, JobGroupStatistics> pair in JobGroupStatistics)
            {
                MsgDataMap mapChild = new MsgDataMap();
                mapChild.PutValue("JobGroup", pair.Key);
                mapChild.PutItem("Stats", pair.Value);
                jobGroupArray.AddItem(mapChild);
            }

            map.PutItem("DeletingPositionsArray", MsgDataArray.CreateFromObjects(PositionsToDelete));

            return map;
        }
    }
}
