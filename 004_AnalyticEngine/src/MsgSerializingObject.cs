/*
 * Gives message objects a JSON round trip: MsgEncode wraps this object's JSON in a scalar message,
 * and MsgDecode parses one back and passes the result to CopyFrom.
 */
using System.Runtime.Serialization.Formatters.Binary;

using Newtonsoft.Json;

using Microsoft.Extensions.Logging;

namespace Analytic.Engine {
    public abstract class MsgSerializingObject : IMsgEncodable {

        public abstract void CopyFrom(object o);

        public void MsgDecode(MsgData data) {
            var m = data as MsgDataScalar;
            // Non-scalar data and JSON null are ignored, so this object is left unchanged.
            if (m == null)
                return;
            var o = JsonConvert.DeserializeObject(m.Data, GetType());
            if (o == null)
                return;
            CopyFrom(o);
        }

        public MsgData MsgEncode() {
            return new MsgDataScalar(JsonConvert.SerializeObject(this));
        }
    }
}
