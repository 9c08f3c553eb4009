using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class DeductionPlanDateItem : IMsgEncodable, IDateRange
    {
        /// <summary>
        /// Gets the internal database ID.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Gets the list of deductions and the status of each deduction.
        /// </summary>
        public List<DeductionPlanEntry> Entries { get; set; } = new List<DeductionPlanEntry>();
        /// <summary>
        /// Gets the effective date.
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Gets the expiration date.
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Returns the date range object from start/end dates.
        /// </summary>
        public DateRange Dates
        {
            get { return new DateRange(StartDate, EndDate); }
        }

        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        public DeductionPlanDateItem()
        {
            Clear();
        }
        public override string ToString()
        {
            return StartDate.ToShortDateString() + "-" + EndDate.ToShortDateString();
        }
        public DeductionPlanDateItem Clone()
        {
            DeductionPlanDateItem clone = new DeductionPlanDateItem();
            clone.MsgDecode(MsgEncode());
            return clone;
        }
        public void Clear()
        {
            ID = 0;
            StartDate = StandardValues.DefaultDate;
            EndDate = StandardValues.DefaultMaxDate;
            Entries.Clear();
        }
        /// <summary>
        /// Returns a MsgData instance that represents this object.
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            MsgDataMap dateMap = new MsgDataMap();
            dateMap.PutValue("ID", ID);
            dateMap.PutValue("EffectiveDate", StartDate);
            dateMap.PutValue("EndDate", EndDate);
            MsgDataArray entryArray = new MsgDataArray();
            foreach (var item in Entries)
            {
                MsgDataMap entryMap = new MsgDataMap(new Dictionary<string, object>
                {
                    ["IsMandatory"] = item.IsMandatory,
                    ["DeductionID"] = item.DeductionID,
                    ["DeductionName"] = item.DeductionName
                });
                entryArray.AddItem(entryMap);
            }
            dateMap.PutItem("EntryArray", entryArray);
            return dateMap;
        }
        /// <summary>
        /// Decodes the MsgData instance into this object.
        /// </summary>
        /// <param name="data"></param>
        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap))
                throw new MsgDataTypeException(GetType().Name);

            MsgDataMap map = (MsgDataMap)data;
            ID = map.GetValue("ID", ID);
            StartDate = map.GetValue("EffectiveDate", StartDate);
            EndDate = map.GetValue("EndDate", EndDate);
            var array = map.GetArray("EntryArray");
            if (array != null)
            {
                foreach (MsgDataMap item in array.Cast<MsgDataMap>())
                {
                    Entries.Add(
                        new DeductionPlanEntry()
                        {
                            IsMandatory = item.GetValue("IsMandatory", false),
                            DeductionID = item.GetValue("DeductionID", 0),
                            DeductionName = item.GetValue("DeductionName", "")
                        });
                }
            }
        }
    }

}
