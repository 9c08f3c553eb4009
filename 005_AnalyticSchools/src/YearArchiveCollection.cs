/*
 * Groups year archive entries under a version name and serializes them as a map with "Name" and
 * "YearArray" keys. Decoding clears the collection, then builds one new YearArchives per array
 * element, in array order.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class YearArchiveCollection : IMsgEncodable
    {
        private string _versionName = "";
        private List<YearArchives> _years = new List<YearArchives>();

        public string VersionName { get => _versionName; set => _versionName = value; }

        /// <summary>
        /// The setter replaces the list object, and Clear and MsgDecode act on whichever list is
        /// current at the time.
        /// </summary>
        public List<YearArchives> Years { get => _years; set => _years = value; }

        public void Clear()
        {
            _versionName = "";
            _years.Clear();
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("Name", _versionName);
            map.PutItem("YearArray", MsgDataArray.CreateFromObjects(_years));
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

            map.GetValue("Name", ref _versionName);
            MsgDataArray archiveArray = map.GetArray("YearArray");
            // When GetArray returns null, Years stays empty after the earlier Clear.
            if (archiveArray != null)
            {
                foreach (MsgData element in archiveArray)
                {
                    YearArchives newYear = new YearArchives();
                    newYear.MsgDecode(element);
                    _years.Add(newYear);
                }
            }
        }
    }
}
