/*
 * Holds a phone number as a Type label plus its Value string, and converts it to and from a
 * MsgDataMap with the keys "Type" and "Value". MsgDecode calls Clear before reading, so the
 * defaults passed to GetValue are empty strings, not the object's prior contents. ToString yields
 * only the number, without its type.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class PhoneNumber : IMsgEncodable
    {
        //---------------------------
        public string Type { get; set; } = "";
        public string Value { get; set; } = "";

        //---------------------------
        public PhoneNumber()
        {
            Clear();
        }

        public PhoneNumber(string type, string value)
        {
            Type = type;
            Value = value;
        }

        public override string ToString()
        {
            return Value;
        }

        public void Clear()
        {
            Type = "";
            Value = "";
        }

        public MsgData MsgEncode()
        {
            MsgDataMap mapData = new MsgDataMap();
            mapData.PutValue("Type", Type);
            mapData.PutValue("Value", Value);
            return mapData;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();
            MsgDataMap mapData = data as MsgDataMap ?? throw new MsgDataTypeException(GetType().Name);
            Type = mapData.GetValue("Type", Type);
            Value = mapData.GetValue("Value", Value);
        }
    }
}
