/*
 * Holds one allowed value of a chart field, tied to its field by FieldID, and converts to and from
 * a message map under the same four keys.
 */
using System.Collections.Generic;

using Analytic.Engine;

namespace Analytic.Schools
{
    public class ChartValue : IMsgEncodable
    {
        public int ID { get; set; }
        public int FieldID { get; set; }
        public string Value { get; set; } = "";
        public string Description { get; set; } = "";






        public ChartValue()
        {
            Clear();
        }
        
        public void Clear()
        {
            ID = 0;
            FieldID = 0;
            Value = "";
            Description = "";
        }


        public MsgData MsgEncode()
        {
            // The keys here must match those MsgDecode reads back.
            return new MsgDataMap(new Dictionary<string, object>() {
                                                                ["ID"] = ID,
                                                                ["FieldID"] = FieldID,
                                                                ["Value"] = Value, 
                                                                ["Description"] = Description});
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap map = data as MsgDataMap;

            // The check comes after Clear, so a non-map input leaves the object cleared before the
            // exception is thrown.
            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            ID = map.GetValue("ID", ID);
            FieldID = map.GetValue("FieldID", FieldID);
            Value = map.GetValue("Value", Value);
            Description = map.GetValue("Description", Description);
        }
    }
}
