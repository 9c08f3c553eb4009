/*
 * Ties a year number to a list of archives and serializes only each archive's Key. Decoding
 * therefore yields Archive objects that carry nothing but their keys.
 */
using System.Linq;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class YearArchives : IMsgEncodable
    {
        /// <summary>
        /// Backs Year, and is written and read under the map key "Name".
        /// </summary>
        private int _name;
        public int Year { get => _name; set => _name = value; }

        private List<Archive> _archives = new List<Archive>();

        public List<Archive> Archives { get => _archives; set => _archives = value; }

        public void Clear()
        {
            _name = 0;
            _archives.Clear();
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("Name", _name);
            map.PutItem("KeyArray", _archives.Select(x => x.Key).MsgEncode());

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();
            MsgDataMap map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            map.GetValue("Name", ref _name);
            MsgDataArray keys = map.GetArray("KeyArray");
            if (keys != null)
            {
                // Cast throws InvalidCastException if any array element is not a MsgDataScalar.
                // When GetArray returns null, the archive list stays empty after Clear.
                foreach (MsgDataScalar key in keys.Cast<MsgDataScalar>())
                {
                    Archive a = new Archive{Key = key.Data};
                    _archives.Add(a);
                }
            }
        }
    }
}
