using System.Collections.Generic;

using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents a collection of evaluation schedule policies
    /// </summary>
    /// <seealso cref="EvaluationSchedule"/>
    public class EvaluationSchedulePolicy : IMsgEncodable
    {
        // MEMBERS -----------------------------------------------------------

        /// <summary>
        /// The list of evaluation schedule policy groups for this collection
        /// </summary>
        public List<EvaluationScheduleGroupPolicy> Groups { get; set; } = new List<EvaluationScheduleGroupPolicy>();

        // OPERATIONS --------------------------------------------------------

        /// <summary>
        /// Clear all of the values in this record
        /// </summary>
        public void Clear()
        {
            Groups.Clear();
        }

        // (IMsgEncodable) ---------------------------------------------------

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

            Groups = map.GetArray("GroupArray")?.DecodeToList<EvaluationScheduleGroupPolicy>() ?? new List<EvaluationScheduleGroupPolicy>();
        }

        /// <summary>
        /// (IMsgEncodable) - Encode
        /// </summary>
        /// <returns>The encoded message</returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutItem("GroupArray", MsgDataArray.CreateFromObjects(Groups));

            return map;
        }
    }
}
