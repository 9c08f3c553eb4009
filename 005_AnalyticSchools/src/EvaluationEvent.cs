using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents an evaluation event for an employee
    /// </summary>
    /// <seealso cref="Analytic.Schools.Employee"/>
    public class EvaluationEvent : IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// The description of the evaluation event
        /// </summary>
        public string Event { get; set; } = "";

        /// <summary>
        /// The date that this evaluation is due
        /// </summary>
        public DateTime DueDate { get; set; } = default!;

        /// <summary>
        /// The date that this evaluation was completed
        /// </summary>
        public DateTime CompletedDate { get; set; } = default!;

        /// <summary>
        /// Common due date string for this event - converted from DueDate
        /// </summary>
        public string DueDateFindString { get; set; } = "";

        /// <summary>
        /// Common completion date string for this event - converted from CompletedDate
        /// </summary>
        public string CompletedDateFindString { get; set; } = "";

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Construct a new employee evaluation event
        /// </summary>
        public EvaluationEvent()
        {
            Clear();
        }

        /// <summary>
        /// Clear all of the values in this record
        /// </summary>
        public virtual void Clear()
        {
            Event                               = "";
            DueDate                             = StandardValues.DefaultDate;
            CompletedDate                       = StandardValues.DefaultDate;
            DueDateFindString                   = "";
            CompletedDateFindString             = "";
        }

        // (IMsgEncodable) ---------------------------------------------------

        /// <summary>
        /// (IMsgEncodable) - Encode this object and all sub-objects
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Event", Event);
            map.PutValue("DueDate", DueDate);
            map.PutValue("CompletedDate", CompletedDate);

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

            Event                              = map.GetValue("Event", Event);
            DueDate                            = map.GetValue("DueDate", DueDate);
            CompletedDate                      = map.GetValue("CompletedDate", CompletedDate);
        }
    }
}
