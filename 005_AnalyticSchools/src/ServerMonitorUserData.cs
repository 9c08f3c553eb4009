/*
 * Describes one connected user as seen by a server monitor: client, version, year, identity and
 * address fields, plus a list of the user's sockets. The read-only IdleTime, AppsUsed and AppCount
 * properties summarise that socket list on each read. Sockets are nested under "SocketArray" when
 * encoding, and when decoding each element is turned back into a ServerMonitorUserSocket and
 * appended.
 */
using System;

using System.Collections.Generic;
using System.Linq;


#pragma warning disable CS1591

#nullable enable
#pragma warning disable CS8618

namespace Analytic.Schools
{
    using Analytic.Engine;

    public class ServerMonitorUserData : IMsgEncodable
    {
        #region public properties
        public string Client { get; set; } = "";

        public string Version { get; set; } = "";

        public int Year { get; set; } = 0;

        public string UserID { get; set; } = "";

        public string MacAddress { get; set; } = "";

        public string IP { get; set; } = "";

        public string Name { get; set; } = "";

        public List<ServerMonitorUserSocket> Sockets { get; set; } = new List<ServerMonitorUserSocket>();

        /// <summary>
        /// The least idle socket sets the user's idle time. For example, sockets idle 30 and 5 give
        /// 5. With no sockets it returns int.MaxValue, which compares as idler than any real
        /// socket.
        /// </summary>
        public int IdleTime
        {
            get
            {
                if (Sockets.Count == 0)
                {
                    return int.MaxValue;
                }

                return Sockets.Min(x => x.IdleTime);
            }
        }

        /// <summary>
        /// Joins the app of each socket with ", " in list order, skipping AppID.Null. Duplicates
        /// are repeated. For example, apps A, Null, A give "A, A". No qualifying sockets gives "".
        /// </summary>
        public string AppsUsed
        {
            get
            {
                string active = "";

                foreach (ServerMonitorUserSocket socket in Sockets)
                {
                    // while many sockets may be connected, exclude when the app type is None
                    // as it's ambiguous which app that may be.

                    if (socket.App != AppID.Null)
                    {
                        if (active != "")
                        {
                            active += ", ";
                        }

                        active += socket.App.ToString();
                    }
                }

                return active;
            }
        }

        /// <summary>
        /// Counts every socket, including those whose app is AppID.Null. It can therefore exceed
        /// the number of names in AppsUsed.
        /// </summary>
        public int AppCount
        {
            get { return Sockets.Count; }
        }
        #endregion

        #region public constructors
        public ServerMonitorUserData()
        {
            Clear();
        }
        #endregion

        #region public methods
        public void Clear()
        {
            Client          = "";
            Version          = "";
            Year            = 0;
            UserID          = "";
            MacAddress      = "";
            IP              = "";
            Name            = "";
            // Empties the list in place rather than replacing it.
            Sockets.Clear();
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Client", Client);
            map.PutValue("Version", Version);
            map.PutValue("Year", Year);
            map.PutValue("UserID", UserID);
            map.PutValue("MacAddress", MacAddress);
            map.PutValue("IP", IP);
            map.PutValue("Name", Name);
            map.PutItem("SocketArray"  , MsgDataArray.CreateFromObjects<ServerMonitorUserSocket>(Sockets));

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            // Clearing first ensures decoded sockets are appended to an empty list, not added
            // after the sockets from an earlier decode.
            Clear();

            // Must be a map
            MsgDataMap? map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Client             = map.GetValue("Client", Client);
            Version             = map.GetValue("Version", Version);
            Year               = map.GetValue("Year", Year);
            UserID             = map.GetValue("UserID", UserID);
            MacAddress         = map.GetValue("MacAddress", MacAddress);
            IP                 = map.GetValue("IP", IP);
            Name               = map.GetValue("Name", Name);

            MsgDataArray? socketArray = map.GetArray("SocketArray");
            if (socketArray != null)
            {
                foreach (MsgData childData in socketArray)
                {
                    ServerMonitorUserSocket serverMonitorUserSocket = new ServerMonitorUserSocket();

                    // Each socket applies its own decoding rules. A child that is not in the form
                    // it expects raises its exception out of this method, after earlier sockets
                    // have already been added.
                    serverMonitorUserSocket.MsgDecode(childData);

                    Sockets.Add(serverMonitorUserSocket);
                }
            }
        }
        #endregion
    }
}
