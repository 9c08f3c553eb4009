/*
 * Wraps a message type and a text payload as a JSON map with keys "Type" and "Data", which is the
 * line format of the pipe messages.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools.Wpf
{
    public class InterprocessMessage : IMsgEncodable
    {
        public InterprocessMessageType Type { get; set; }

        public string Data { get; set; } = "";

        public string Serialize()
        {
            // CR and LF are stripped so that each message stays on one line for the receiver's
            // ReadLine.
            return MsgEncode().ToJsonString().Replace("\r", "").Replace("\n", "");
        }

        public void Deserialize(string s)
        {
            var data = MsgData.CreateFromJsonText(s);
            // Unparseable text becomes an empty map, which yields Type None and an empty Data.
            if (data == null)
            {
                data = new MsgDataMap();
            }

            MsgDecode(data);
        }
        public void MsgDecode(MsgData data)
        {
            // A non-map value leaves both properties unchanged.
            if (data is not MsgDataMap map )
            {
                return;
            }

            Type = map.GetEnumValue("Type", InterprocessMessageType.None);
            Data = map.GetValue("Data", "");
        }
        public MsgData MsgEncode()
        {
            return new MsgDataMap(new Dictionary<string, object>
            {
                ["Type"] = Type.ToString(),
                ["Data"] = Data
            });
        }
    }
}
