/*
 * Holds the header of a state export summary (column, period, fiscal year, CdsCode, record count
 * and timestamp) together with one StateExportSummaryLine per account part. Encoding writes the
 * header values and then the lines, in list order, under "SummaryLineArray". Decoding resets
 * everything, reads the header fields by ref, rebuilds the lines from that array, and sorts them
 * by account part.
 */
using System;
using System.Collections.Generic;

using Analytic.Engine;

namespace Analytic.Schools
{
    public class StateExportSummaryData : IMsgEncodable
    {
        #region private members
        private string _column     = "";
        private string _period     = ""; 
        private string _fiscalYear = ""; 
        private string _cdsCode    = ""; 
        private int    _recordCount = 0; 
        private DateTime _timestamp; 
        /// <summary>
        /// Lines exposes this list without a setter, so callers add to the same instance. Clear
        /// empties it in place.
        /// </summary>
        private List<StateExportSummaryLine> _lines = new List<StateExportSummaryLine>();
        #endregion

        #region public properties
        public string Column
        {
            get { return _column; }
            set { _column = value; }
        }

        public string Period
        {
            get { return _period; }
            set { _period = value; }
        }

        public string FiscalYear
        {
            get { return _fiscalYear; }
            set { _fiscalYear = value; }
        }

        public string CdsCode
        {
            get { return _cdsCode; }
            set { _cdsCode = value; }
        }

        public int RecordCount
        {
            get { return _recordCount; }
            set { _recordCount = value; }
        }

        public DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        public List<StateExportSummaryLine> Lines
        {
            get { return _lines; }
        }
        #endregion

        #region public constructors
        public StateExportSummaryData()
        {
            Clear();
        }
        #endregion

        #region public methods
        public void Clear()
        {
            _column      = "";
            _period      = "";
            _fiscalYear  = "";
            _cdsCode     = "";
            _recordCount = 0;
            // A new or cleared object carries the current local time. MsgDecode starts from this
            // value before reading "Timestamp".
            _timestamp   = DateTime.Now;

            _lines.Clear();
        }


        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Column"     , _column);
            map.PutValue("Period"     , _period);
            map.PutValue("FiscalYear" , _fiscalYear);
            // The key is spelled "CDSCode", which differs from the property name CdsCode. Both
            // encode and decode use the same key spelling.
            map.PutValue("CDSCode"    , _cdsCode);
            map.PutValue("RecordCount", _recordCount);
            map.PutValue("Timestamp"  , _timestamp);

            // Lines are written in their current order. Sorting happens only after decoding.
            MsgDataArray array = new MsgDataArray();

            foreach(StateExportSummaryLine line in _lines)
            {
                array.AddItem(line.MsgEncode());
            }
            
            map.PutItem("SummaryLineArray", array);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            // Must be a map
            MsgDataMap? map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            map.GetValue("Column"     , ref _column     );
            map.GetValue("Period"     , ref _period     );
            map.GetValue("FiscalYear" , ref _fiscalYear );
            map.GetValue("CDSCode"    , ref _cdsCode    );
            map.GetValue("RecordCount", ref _recordCount);
            map.GetValue("Timestamp"  , ref _timestamp  );

            MsgDataArray? array = map.GetArray("SummaryLineArray");

            if (array != null)
            {
                foreach(MsgData childData in array)
                {
                    StateExportSummaryLine line = new StateExportSummaryLine();

                    line.MsgDecode(childData);

                    _lines.Add(line);
                }

                // List.Sort relies on StateExportSummaryLine.CompareTo, so decoded lines end up
                // ordered by AccountPart. Lines with equal parts may appear in any order.
                _lines.Sort();
            }
        }
        #endregion
    }
}
