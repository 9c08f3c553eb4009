/*
 * Describes one monitored connection: encoding writes four keyed values into a map, and decoding
 * resets the fields to defaults before reading the same keys back.
 */
using Analytic;
using Analytic.Engine;

namespace Analytic.Schools {
    public class ServerMonitorUserSocket:IMsgEncodable {
        public int ID { get; set; }
        public AppID App { get; set; }
        public bool HasStatusSocket { get; set; }
        public int IdleTime { get; set; }

        public ServerMonitorUserSocket() {
            Clear();
        }

        public void Clear() {
            ID = 0;
            App = AppID.Null;
            HasStatusSocket = false;
            IdleTime = 0;
        }

        public MsgData MsgEncode() {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("ID", ID);
            // The enum goes out as its integer value, so decoding has to read an int and cast it
            // back.
            map.PutValue("App", (int)App);
            map.PutValue("HasStatusSocket", HasStatusSocket);
            map.PutValue("IdleTime", IdleTime);

            return map;
        }

        public void MsgDecode(MsgData data) {
            // Clearing first means each GetValue call receives the default as its second argument,
            // and a non-map input still leaves the object reset before the exception.
            Clear();
            MsgDataMap map = data as MsgDataMap;
            if (map == null) {
                throw new MsgDataTypeException(GetType().Name);
            }

            ID = map.GetValue("ID", ID);
            int i = 0;
            // Read with 0 as the second argument, which is the same fallback that Clear uses.
            i = map.GetValue("App", i);
            App = (AppID)i;
            HasStatusSocket = map.GetValue("HasStatusSocket", HasStatusSocket);
            IdleTime = map.GetValue("IdleTime", IdleTime);
        }
    }
}
