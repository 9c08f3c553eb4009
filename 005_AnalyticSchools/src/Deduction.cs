using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Deduction : IMsgEncodable, IIDObject
    {
        /// <summary>
        /// The internal database ID.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// The name of the deduction. This is the common name among sorting items. This may be a group
        /// of deductions: 401K, Roth 401K, 401Kloan.
        /// </summary>
        public string Name { get; set; } = "";
        /// <summary>
        /// The type of the deduction.
        /// </summary>
        public string Type { get; set; } = "";
        /// <summary>
        /// The description of the deduction.
        /// </summary>
        public string Description { get; set; } = "";
        /// <summary>
        /// The rate sets.
        /// </summary>
        public List<RateSet> RateSets { get; set; } = new List<RateSet>();
        /// <summary>
        /// The user ID associated with the deduction at this time.
        /// </summary>
        public string UserID { get; set; }
        /// <summary>
        /// The timestamp at the time of the deduction.
        /// </summary>
        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        public Deduction()
        {
            Clear();
        }
        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        /// <param name="data"></param>
        public Deduction(MsgData data)
        {
            MsgDecode(data);
        }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public virtual void Clear()
        {
            ID = 0;
            Name = "";
            Type = "";
            Description = "";
            RateSets = new List<RateSet>();
            UserID = null;
            Timestamp = null;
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
            map.PutValue("Type", Type);
            map.PutValue("Description", Description);
            map.PutNullableValue("UserID", UserID);
            map.PutValue("Timestamp", Timestamp);
            MsgDataArray array = new MsgDataArray();
            foreach (var item in RateSets)
                array.AddItem(item.MsgEncode());
            map.PutItem("RateSetArray", array);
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
            Type = map.GetValue("Type", Type);
            Description = map.GetValue("Description", Description);
            UserID = map.GetNullableValue("UserID", UserID);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            var array = map.GetArray("RateSetArray");
            if (array != null)
            {
                foreach (MsgData item in array)
                {
                    var rateSet = new RateSet();
                    rateSet.MsgDecode(item);
                    RateSets.Add(rateSet);
                }
            }
        }
    }
}
