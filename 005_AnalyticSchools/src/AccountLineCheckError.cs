/*
 * Carries one message for a checked account line, a flag, and the indexes of the fields the
 * message concerns, and round-trips them through a message map. The index array is written with
 * the engine's list encoder under "ErrorFieldIndexArray" and read back through a temporary list.
 */
using Analytic.Engine;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;

namespace Analytic.Schools
{
    /// <summary>
    /// An account line check error
    /// </summary>
    public class AccountLineCheckError : IMsgEncodable
    {
        /// <summary>
        /// FieldIndexIsAbsolute
        /// </summary>
        public bool FieldIndexIsAbsolute { get; set; } = true;


        /// <summary>
        /// FieldIndices
        /// </summary>
        public int [] ErrorFieldIndexes { get; set; } = new int[0];


        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; set; } = "";


        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            FieldIndexIsAbsolute = true;
            ErrorFieldIndexes = new int[0];
            Message = "";
        }


        /// <summary>
        /// MsgDecode
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="MsgDataTypeException">Thrown if data is not MsgDataMap</exception>
        public void MsgDecode(MsgData data)
        {
            // Clearing first means every fallback below is a default (true or empty), not a value
            // left from an earlier decode.
            Clear();
            if (data as MsgDataMap is not MsgDataMap map)
                throw new MsgDataTypeException(GetType().Name);

            FieldIndexIsAbsolute = map.GetValue("FieldIndexIsAbsolute", FieldIndexIsAbsolute);
            Message = map.GetValue("Message", Message);
            // The engine decoder fills a List, so the indexes are collected there and then copied
            // into the array property.
            List<int> indexes = new List<int>();
            Analytic.Engine.Extensions.MsgDecode(indexes, map.GetItem("ErrorFieldIndexArray"));
            ErrorFieldIndexes = indexes.ToArray();

        }


        /// <summary>
        /// Mssg encode
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("FieldIndexIsAbsolute", FieldIndexIsAbsolute);
            map.PutValue("Message", Message);
            // This key must match the one MsgDecode reads.
            map.PutItem("ErrorFieldIndexArray", Analytic.Engine.Extensions.MsgEncode(ErrorFieldIndexes));
            return map;
        }
    }
}
