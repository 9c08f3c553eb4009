/*
 * One entry in a document's action history, holding an action name, the time it happened and
 * notes, encoded as a three-key map. MsgDecode does not call Clear first, so keys absent from the
 * map keep the object's current values; a new instance keeps its initializer defaults.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class DocumentAction : IMsgEncodable
    {
        public string Action { get; set; } = "";
        public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;
        public string Notes { get; set; } = "";

        public void Clear()
        {
            Action = "";
            Timestamp = StandardValues.DefaultDate;
            Notes = "";
        }

        /// <summary>
        /// Virtual, so a subclass can add keys by extending the returned map.
        /// </summary>
        public virtual MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutValue("Action", Action);
            data.PutValue("Timestamp", Timestamp);
            data.PutValue("Notes", Notes);
            return data;
        }

        /// <summary>
        /// Non-map data throws before any property changes.
        /// </summary>
        public virtual void MsgDecode(MsgData data)
        {
            if (!(data is MsgDataMap dataMap)) throw new MsgDataTypeException(GetType().Name);
            Action = dataMap.GetValue("Action", Action);
            Timestamp = dataMap.GetValue("Timestamp", Timestamp);
            Notes = dataMap.GetValue("Notes", Notes);
        }
    }
}
