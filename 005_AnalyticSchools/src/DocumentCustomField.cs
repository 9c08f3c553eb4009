/*
 * A key/value field attached to a document, tagged with a DocumentEvent and a content type, and
 * encoded as a four-key map with enums written by name. When the map has an "IsSignature" key,
 * decoding uses that boolean instead of "ContentType", mapping true to Signature and false to
 * Text. Otherwise a missing or unparseable ContentType becomes Text, and a missing or unparseable
 * Event becomes None. MsgDecode does not call Clear, so Key and Value keep their current values
 * when absent.
 */
using Analytic.Engine;
using System;

namespace Analytic.Schools
{
    public class DocumentCustomField : IMsgEncodable
    {
        public string Key { get; set; } = "";
        public string Value { get; set; } = "";
        public DocumentEvent Event { get; set; }
        public DocumentCustomFieldContentType ContentType { get; set; }
        public void Clear()
        {
            Key = "";
            Value = "";
            Event = DocumentEvent.None;
            ContentType = DocumentCustomFieldContentType.Text;
        }
        public void MsgDecode(MsgData data)
        {
            if (!(data is MsgDataMap dataMap)) throw new MsgDataTypeException(GetType().Name);
            Key = dataMap.GetValue("Key", Key);
            Value = dataMap.GetValue("Value", Value);
            // The legacy key wins: a map with IsSignature false and ContentType "Signature"
            // decodes as Text.
            if (dataMap.ContainsKey("IsSignature")) //For compatibility with previous serialized documents
            {
                ContentType = dataMap.GetValue("IsSignature", false) ? DocumentCustomFieldContentType.Signature : DocumentCustomFieldContentType.Text;
            }
            else
            {
                if (!Enum.TryParse(dataMap.GetValue("ContentType",""), out DocumentCustomFieldContentType dcfct)) ContentType = DocumentCustomFieldContentType.Text;
                else ContentType = dcfct;
            }
            // Event is set to None first, so an unparseable name never keeps an older event.
            Event = DocumentEvent.None;
            if (Enum.TryParse(dataMap.GetValue("Event", ""), out DocumentEvent e)) Event = e;
        }
        public MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutValue("Key", Key);
            data.PutValue("Value", Value);
            data.PutValue("ContentType", ContentType.ToString());
            data.PutValue("Event", Event.ToString());
            return data;
        }
    }
}
