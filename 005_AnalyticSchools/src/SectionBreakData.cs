/*
 * Holds two ordered lists of section breaks, one under Breaks and one under Sort, plus two flags.
 * MsgEncode writes each list as an array of the breaks' own encodings, followed by the
 * RepeatSectionHeadings flag. MsgDecode clears everything, then rebuilds each list by decoding one
 * new SectionBreak per array item in array order. A list whose array is absent is left empty.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class SectionBreakData : IMsgEncodable
    {
        private List<SectionBreak> _breaks = new List<SectionBreak>();
        private List<SectionBreak> _sort = new List<SectionBreak>();
        private bool _repeatSectionHeadings = false;
        private bool _includeAccountLines = false;

        public SectionBreakData()
        {
            Clear();
        }

        /// <summary>
        /// The lists are emptied in place, so lists already handed out through Breaks and Sort stay
        /// attached until a setter replaces them.
        /// </summary>
        public void Clear()
        {
            _breaks.Clear();
            _sort.Clear();
            _repeatSectionHeadings = false;
            _includeAccountLines = false;
        }

        public List<SectionBreak> Breaks
        {
            get { return _breaks; }
            set { _breaks = value; }
        }

        /// <summary>
        /// The setter replaces the list object itself, so a list handed out earlier is no longer
        /// this object's list.
        /// </summary>
        public List<SectionBreak> Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        public bool RepeatSectionHeadings
        {
            get { return _repeatSectionHeadings; }
            set { _repeatSectionHeadings = value; }
        }

        public bool IncludeAccountLines
        {
            get { return _includeAccountLines; }
            set { _includeAccountLines = value; }
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            MsgDataArray breaks = new MsgDataArray();
            foreach (SectionBreak fsb in _breaks)
            {
                breaks.AddItem(fsb.MsgEncode());
            }
            map.PutItem("Breaks", breaks);

            MsgDataArray sort = new MsgDataArray();
            foreach (SectionBreak fsb in _sort)
            {
                sort.AddItem(fsb.MsgEncode());
            }
            map.PutItem("Sort", sort);

            map.PutValue("RepeatSectionHeadings", _repeatSectionHeadings);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);

            MsgDataArray? breaks = map.GetArray("Breaks");

            if (breaks != null)
            {
                foreach (MsgData value in breaks)
                {
                    // Each item gets a new SectionBreak, which clears itself before decoding, so
                    // decoded breaks share no objects with each other.
                    SectionBreak fsb = new SectionBreak();
                    fsb.MsgDecode(value);
                    _breaks.Add(fsb);
                }
            }

            MsgDataArray? sort = map.GetArray("Sort");

            if (sort != null)
            {
                foreach (MsgData value in sort)
                {
                    SectionBreak fsb = new SectionBreak();
                    fsb.MsgDecode(value);
                    _sort.Add(fsb);
                }
            }

            map.GetValue("RepeatSectionHeadings", ref _repeatSectionHeadings);
        }
    }
}
