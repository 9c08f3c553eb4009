using System;
using System.Collections.Generic;
using System.Linq;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents an evaluation schedule item type for an employee
    /// </summary>
    /// <seealso cref="EvaluationSchedule"/>
    public class EvaluationScheduleTypeItem
    {
        /// <summary>
        /// The evaluation type
        /// </summary>
        public string EvaluationType { get; set; } = "";

        /// <summary>
        /// The evaluation type description
        /// </summary>
        public string Description { get; set; } = "";

        /// <summary>
        /// A flag that indicates if this evaluation type is the same as the name of the schedule
        /// item (e.g.: if this is the "Professional", and the schedule is a "Professional" timeline)
        /// </summary>
        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// Represents an evaluation schedule for an employee timeline.  The combination of the
    /// Track and JobStatus properties of this object determine the 'rule' that an employee who
    /// belongs in a set of schedule criteria should follow (both track AND jobstatus)
    /// </summary>
    public class EvaluationSchedule : ICloneable, IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// The list of evaluation competency item types for this rule
        /// </summary>
        public List<EvaluationScheduleTypeItem> EvaluationTypes { get; set; } = new List<EvaluationScheduleTypeItem>();

        /// <summary>
        /// The tenure track for this rule
        /// </summary>
        public string Track { get; set; } = "";

        /// <summary>
        /// The job status for this rule
        /// </summary>
        public string JobStatus { get; set; } = "";

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Construct a new empty evaluation schedule for an employee
        /// </summary>
        public EvaluationSchedule()
        {
            Clear();
        }

        /// <summary>
        /// Clear all of the values in this record
        /// </summary>
        public virtual void Clear()
        {
            Track = "";
            JobStatus = "";
            EvaluationTypes.Clear();
        }

        /// <summary>
        /// (ICloneable) - Clone this evaluation schedule
        /// </summary>
        /// <returns>The cloned evaluation schedule</returns>
        public object Clone()
        {
            EvaluationSchedule item = (EvaluationSchedule)MemberwiseClone();
            item.EvaluationTypes = new List<EvaluationScheduleTypeItem>();
            foreach (var type in EvaluationTypes)
            {
                item.EvaluationTypes.Add(type);
            }
            return item;
        }

        // (IMsgEncodable) ---------------------------------------------------

        /// <summary>
        /// (IMsgEncodable) - Encode this object and all sub-objects
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Track", Track);
            map.PutValue("JobStatus", JobStatus);

            MsgDataArray array = new MsgDataArray();
            foreach (var type in EvaluationTypes)
            {
                MsgDataMap typeMap = new MsgDataMap();
                typeMap.PutValue("EvaluationType", type.EvaluationType);
                typeMap.PutValue("Description", type.Description);
                typeMap.PutValue("IsDefault", type.IsDefault);

                array.AddItem(typeMap);
            }
            map.PutItem("EvaluationTypeArray", array);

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

            Track                              = map.GetValue("Track", Track);
            JobStatus                          = map.GetValue("JobStatus", JobStatus);

            if (map.ContainsKey("EvaluationTypeArray"))
            {
                foreach (var typeMap in map.GetArray("EvaluationTypeArray").Cast<MsgDataMap>())
                {
                    EvaluationScheduleTypeItem type = new EvaluationScheduleTypeItem();
                    type.EvaluationType             = typeMap.GetValue("EvaluationType", type.EvaluationType);
                    type.Description                = typeMap.GetValue("Description", type.Description);
                    type.IsDefault                  = typeMap.GetValue("IsDefault", type.IsDefault);

                    EvaluationTypes.Add(type);
                }
            }
        }
    }
}
