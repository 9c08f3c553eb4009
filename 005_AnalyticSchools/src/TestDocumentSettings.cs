/*
 * Extends DocumentSettings with an integer and a string setting and carries them through the base
 * class's message encoding. Encoding appends the two keys to the map the base produces. Decoding
 * reads the base first and then the two keys, each with its current value as the fallback.
 */
using Analytic.Engine;
using System;
using System.Collections.Generic;

namespace Analytic.Schools
{
    public class TestDocumentSettings : DocumentSettings
    {
        public int IntValue { get; set; } = 10;
        public string StringValue { get; set; } = "A";

        public TestDocumentSettings()
        {
            // Every instance starts with a single Employee participant whose action is None.
            Participants = new List<DocumentParticipant>()
            {
                new DocumentParticipant() { Type = DocumentParticipantType.Employee, Action = DocumentParticipantAction.None },
            };
        }

        public override MsgData MsgEncode()
        {
            MsgDataMap data = base.MsgEncode() as MsgDataMap;
            if (data == null) throw new MsgDataTypeException(GetType().Name);
            data.PutValue("IntValue", IntValue);
            data.PutValue("StringValue", StringValue);
            return data;
        }

        public override void MsgDecode(MsgData data)
        {
            MsgDataMap encoded = data as MsgDataMap;
            if (encoded == null) throw new MsgDataTypeException(GetType().Name);
            base.MsgDecode(data);
            IntValue = encoded.GetValue("IntValue", IntValue);
            StringValue = encoded.GetValue("StringValue", StringValue);
        }
    }
}
