using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class DeductionPlan : IMsgEncodable, IIDObject
    {
        /// <summary>
        /// Gets the internal database ID for the deduction plan.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Gets the name of the deduction plan.
        /// </summary>
        public string Name { get; set; } = "";
        /// <summary>
        /// Gets the description of the deduction plan.
        /// </summary>
        public string Description { get; set; } = "";
        /// <summary>
        /// Gets the inactive date. When the current date is equal or past the inactive date, the deduction plan
        /// is not active.
        /// </summary>
        public DateTime InactiveDate { get; set; }
        /// <summary>
        /// The internal user ID of the user who last changed the deduction plan record.
        /// </summary>
        public string UserID { get; set; } = "";
        /// <summary>
        /// Gets the timestamp when the last change to the record was made.
        /// </summary>
        public DateTime? Timestamp { get; set; }
        /// <summary>
        /// Gets the list of date items - each item containing the deductions taken and the start/stop dates.
        /// </summary>
        public List<DeductionPlanDateItem> DateItems { get; set; } = new List<DeductionPlanDateItem>();

        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        public DeductionPlan()
        {
            Clear();
        }
        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        /// <param name="data"></param>
        public DeductionPlan(MsgData data)
        {
            MsgDecode(data);
        }
        public override string ToString()
        {
            return Name;
        }
        public void Clear()
        {
            ID = 0;
            Name = "";
            Description = "";
            UserID = null;
            Timestamp = null;
            InactiveDate = StandardValues.DefaultMaxDate;
            DateItems.Clear();
        }
        /// <summary>
        /// Returns a MsgData instance that represents this object.
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            map.PutValue("ID", ID);
            map.PutValue("Name", Name);
            map.PutValue("Description", Description);
            map.PutValue("InactiveDate", InactiveDate);
            map.PutNullableValue("UserID", UserID);
            map.PutValue("Timestamp", Timestamp);
            MsgDataArray array = new MsgDataArray();
            foreach (var item in DateItems)
                array.AddItem(item.MsgEncode());
            map.PutItem("DateItemArray", array);
            return map;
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
            Name = map.GetValue("Name", Name);
            Description = map.GetValue("Description", Description);
            InactiveDate = map.GetValue("InactiveDate", InactiveDate);
            UserID = map.GetNullableValue("UserID", UserID);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            var array = map.GetArray("DateItemArray");
            if (array != null)
            {
                foreach (MsgData item in array)
                {
                    var dateItem = new DeductionPlanDateItem();
                    dateItem.MsgDecode(item);
                    DateItems.Add(dateItem);
                }
                DateUtilities.PrepareDateItems(DateItems);
            }
        }

        public DeductionPlanDateItem GetDateItemExact(DateTime date)
        {
            return DateItems.FirstOrDefault(x => x.StartDate == date);
        }
    }
}
