/*
 * Extends Document with the employee a collection entry belongs to and that entry's latest action.
 * Encoding starts from the base Document map and adds five keys to it, so both sets of keys share
 * one flat map. Decoding first lets Document.MsgDecode clear and read its part; because Clear is
 * virtual, that also resets the fields here before they are read.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class DocumentCollectionItem : Document
    {
        public int EmpID { get; set; } = 0;
        public string LastName { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string LastAction { get; set; } = "";
        public DateTime LastActionTimestamp { get; set; } = StandardValues.DefaultDate;

        /// <summary>
        /// The base constructor has already called this override once, so this second Clear repeats
        /// the same reset.
        /// </summary>
        public DocumentCollectionItem() { Clear(); }
        public override void Clear()
        {
            base.Clear();
            EmpID = 0;
            LastName = "";
            FirstName = "";
            LastAction = "";
            LastActionTimestamp = StandardValues.DefaultDate;
        }
        public override MsgData MsgEncode()
        {
            MsgDataMap data = base.MsgEncode() as MsgDataMap;
            // Document.MsgEncode builds a MsgDataMap, so this guard only fires if an override
            // returns some other MsgData type.
            if (data == null) throw new MsgDataTypeException(GetType().Name);
            data.PutValue("EmpID", EmpID);
            data.PutValue("LastName", LastName);
            data.PutValue("FirstName", FirstName);
            data.PutValue("LastAction", LastAction);
            data.PutValue("LastActionTimestamp", LastActionTimestamp);
            return data;
        }
        public override void MsgDecode(MsgData data)
        {
            // The base call clears this object through the virtual Clear and already throws for
            // non-map data, before the check below.
            base.MsgDecode(data);
            if (!(data is MsgDataMap dataMap)) throw new MsgDataTypeException(GetType().Name);
            EmpID = dataMap.GetValue("EmpID", EmpID);
            LastName = dataMap.GetValue("LastName", LastName);
            FirstName = dataMap.GetValue("FirstName", FirstName);
            LastAction = dataMap.GetValue("LastAction", LastAction);
            LastActionTimestamp = dataMap.GetValue("LastActionTimestamp", LastActionTimestamp);
        }
    }
}
