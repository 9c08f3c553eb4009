/*
 * Describes one job classification (name, codes, inactive date, job group) together with a list of
 * dated Range/Step/Level assignments held in the nested DateItem type, and converts both to and
 * from MsgDataMap. The outer MsgEncode writes the scalars plus an "ItemArray" holding each
 * DateItem's encoding, and MsgDecode rebuilds DateItems from that array. Unlike Job, the outer
 * MsgDecode does not call Clear, so absent scalar keys keep whatever values the object already
 * held; only DateItems is emptied first.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    /**************** JobClassification.cs *****************/
    //
    // A single job classification definition, with dated Range, Step, and Level
    // assignments in the nested DateItem
    //
    //////////////////////////////////////////////////////////////////////

    public class JobClassification : IMsgEncodable
    {
        public string Name { get; set; } = "";
        public string UserID { get; set; } = "";
        public string StateCode { get; set; } = "";
        public string Abbreviation { get; set; } = "";
        /// <summary>
        /// Clear sets InactiveDate to StandardValues.DefaultMaxDate, not DefaultDate, while
        /// Timestamp gets DefaultDate.
        /// </summary>
        public DateTime InactiveDate { get; set; }
        public DateTime Timestamp { get; set; }

        public List<DateItem> DateItems { get; set; } = new List<DateItem>();

        public string JobGroup { get; set; } = "";

        public class DateItem : IMsgEncodable
        {
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public string Range { get; set; } = "";
            public string Step { get; set; } = "";
            public string Level { get; set; } = "";

            /// <summary>
            /// Builds a new DateRange from the current StartDate and EndDate on every access, so it
            /// always reflects later changes to those two properties.
            /// </summary>
            public DateRange DateRange { get { return new DateRange(StartDate, EndDate); } }

            public DateItem()
            {
                Clear();
            }

            /// <summary>
            /// Copies all five fields. They are DateTime values and strings, so the clone shares no
            /// mutable state with the original.
            /// </summary>
            public DateItem Clone()
            {
                return new DateItem
                {
                    StartDate = StartDate,
                    EndDate = EndDate,
                    Range = Range,
                    Step = Step,
                    Level = Level
                };
            }

            public void Clear()
            {
                StartDate = StandardValues.DefaultDate;
                EndDate = StandardValues.DefaultMaxDate;
                Range = "";
                Step = "";
                Level = "";
            }

            public MsgData MsgEncode()
            {
                MsgDataMap map = new MsgDataMap();

                map.PutValue("StartDate", StartDate);
                map.PutValue("EndDate", EndDate);
                map.PutValue("Range", Range);
                map.PutValue("Step", Step);
                map.PutValue("Level", Level);

                return map;
            }

            /// <summary>
            /// Clears first, so keys missing from the map give DefaultDate, DefaultMaxDate and
            /// empty strings. A non-map input throws MsgDataTypeException after the clear.
            /// </summary>
            public void MsgDecode(MsgData data)
            {
                Clear();

                MsgDataMap map = data as MsgDataMap;
                if (map == null)
                    throw new MsgDataTypeException(GetType().Name);

                StartDate = map.GetValue("StartDate", StartDate);
                EndDate = map.GetValue("EndDate", EndDate);
                Range = map.GetValue("Range", Range);
                Step = map.GetValue("Step", Step);
                Level = map.GetValue("Level", Level);
            }
        }

        public JobClassification()
        {
            Clear();
        }

        /// <summary>
        /// Clears before decoding because MsgDecode itself does not reset the scalar fields.
        /// </summary>
        public JobClassification(MsgData data)
        {
            Clear();
            MsgDecode(data);
        }

        public override string ToString()
        {
            return Name;
        }

        public void Clear()
        {
            Name = "";
            InactiveDate = StandardValues.DefaultMaxDate;
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
            JobGroup = "";
            Abbreviation = "";
            StateCode = "";
            DateItems.Clear();
        }

        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Name", Name);
            map.PutValue("InactiveDate", InactiveDate);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);
            map.PutValue("JobGroup", JobGroup);
            map.PutValue("Abbreviation", Abbreviation);
            map.PutValue("StateCode", StateCode);

            MsgDataArray array = new MsgDataArray();

            foreach (DateItem item in DateItems)
                array.AddItem(item.MsgEncode());

            map.PutItem("ItemArray", array);

            return map;
        }

        /// <summary>
        /// Fields whose keys are absent keep their current values, so call Clear first (as the
        /// MsgData constructor does) when reusing an instance.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            MsgDataMap map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            Name = map.GetValue("Name", Name);
            InactiveDate = map.GetValue("InactiveDate", InactiveDate);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
            JobGroup = map.GetValue("JobGroup", JobGroup);
            Abbreviation = map.GetValue("Abbreviation", Abbreviation);
            StateCode = map.GetValue("StateCode", StateCode);

            // DateItems is emptied before reading, so repeated decodes replace the list rather
            // than append to it. If "ItemArray" is absent, the list ends up empty.
            DateItems.Clear();

            MsgDataArray array = map.GetArray("ItemArray");

            if (array != null)
            {
                // Each element goes to DateItem.MsgDecode, which throws MsgDataTypeException for
                // an element that is not a map; items decoded before it stay in DateItems.
                foreach (MsgData item in array)
                {
                    DateItem dateItem = new DateItem();

                    dateItem.MsgDecode(item);

                    DateItems.Add(dateItem);
                }
            }
        }
    }
}
