/*
 * Names a set of extra-pay items with description and audit fields. It encodes as a map holding an
 * "ExtraPayArray" of encoded ExtraPay maps. Decoding clears the plan, reads the scalar fields,
 * then builds a new ExtraPay from each array item in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ExtraPayPlan : IMsgEncodable
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public string UserID { get; set; } = "";
        public DateTime Timestamp { get; set; }

        public List<ExtraPay> ExtraPays { get; set; } = new List<ExtraPay>();

        public ExtraPayPlan()
        {
            Clear();
        }

        /// <summary>
        /// This constructor relies on the ExtraPays initializer, which runs before this body, and
        /// on MsgDecode calling Clear, to start from defaults.
        /// </summary>
        public ExtraPayPlan(MsgData data)
        {
            MsgDecode(data);
        }

        public override string ToString()
        {
            return Name;
        }
        
        public void Clear()
        {
            Name = "";
            Description = "";
            UserID = "";
            Timestamp = StandardValues.DefaultDate;
            ExtraPays.Clear();
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            map.PutValue("Name", Name);
            map.PutValue("Description", Description);
            map.PutValue("UserID", UserID);
            map.PutValue("Timestamp", Timestamp);
            
            var array = new MsgDataArray();

            foreach (var extraPayPlan in ExtraPays)
            {
                array.AddItem(extraPayPlan.MsgEncode());
            }

            map.PutItem("ExtraPayArray", array);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            var map = data as MsgDataMap;

            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Name = map.GetValue("Name", Name);
            Description = map.GetValue("Description", Description);
            UserID = map.GetValue("UserID", UserID);
            Timestamp = map.GetValue("Timestamp", Timestamp);

            var array = map.GetArray("ExtraPayArray");

            // With no "ExtraPayArray", the plan keeps an empty ExtraPays list.
            if (array != null)
            {
                // Cast<MsgDataMap> throws InvalidCastException on an item that is not a map. In
                // FinancialAliasCollection the item instead reaches MsgDecode and raises
                // MsgDataTypeException. In both cases, items decoded before the bad one stay in
                // the list.
                foreach (var dataBlank in array.Cast<MsgDataMap>())
                {
                    var extraPay = new ExtraPay();
                    extraPay.MsgDecode(dataBlank);
                    ExtraPays.Add(extraPay);
                }
            }
        }
    }
}
