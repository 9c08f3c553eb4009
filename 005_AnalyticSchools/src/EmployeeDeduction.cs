/*
 * Defines one deduction row and a container for such rows. EmployeeDeduction inherits its message
 * encoding from MsgSerializingObject and adds only a display string and a field-by-field CopyFrom.
 * EmployeeDeductionData wraps a list of rows with the current plan ID and the selectable deduction
 * IDs, and encodes the rows as an array of their own encodings.
 */
using Analytic.Engine;
using System;
using System.Collections.Generic;

namespace Analytic.Schools
{
    public class EmployeeDeduction : MsgSerializingObject
    {
        public int ID { get; set; }
        public int DeductionID { get; set; }
        public string DeductionName { get; set; } = "";
        public string DeductionType { get; set; } = "";
        /// <summary>
        /// Defaults come from initializers because this class has no Clear. The empty constructor
        /// leaves every other property at its type default.
        /// </summary>
        public DateTime StartDate { get; set; } = StandardValues.DefaultDate;
        public DateTime EndDate { get; set; } = StandardValues.DefaultMaxDate;

        public decimal DistrictAmount { get; set; }
        public decimal EmployeeAmount { get; set; }
        public string Param { get; set; } = "";
        public string Notes { get; set; } = "";
        public string UserID { get; set; } = "";
        /// <summary>
        /// Nullable, unlike the DateTime timestamps in the other records, so null is a valid value
        /// here.
        /// </summary>
        public DateTime? Timestamp { get; set; }

        public EmployeeDeduction()
        {
        }

        /// <summary>
        /// Returns DeductionName, which is an empty string on a new instance.
        /// </summary>
        public override string ToString()
        {
            return DeductionName;
        }

        /// <summary>
        /// The cast throws InvalidCastException when other is an unrelated type. A null other
        /// passes the cast but fails at the first property read. All twelve properties are copied.
        /// </summary>
        public override void CopyFrom(object other)
        {
            var ed = (EmployeeDeduction)other;

            ID = ed.ID;
            DeductionID = ed.DeductionID;
            DeductionName = ed.DeductionName;
            DeductionType = ed.DeductionType;
            DistrictAmount = ed.DistrictAmount;
            EmployeeAmount = ed.EmployeeAmount;
            StartDate = ed.StartDate;
            EndDate = ed.EndDate;
            Param = ed.Param;
            Notes = ed.Notes;
            UserID = ed.UserID;
            Timestamp = ed.Timestamp;
        }
    }

    public class EmployeeDeductionData : IMsgEncodable
    {
        public List<EmployeeDeduction> Entries
        {
            get { return _entries; }
            set { _entries = value; }
        }
        public int CurrentDeductionPlanID { get; set; }
        public IEnumerable<int> SelectableDeductionIDs { get; set; } = Array.Empty<int>();

        private List<EmployeeDeduction> _entries = new List<EmployeeDeduction>();

        /// <summary>
        /// Resets the plan ID to 0 and the selectable IDs to an empty array, as well as emptying
        /// the rows.
        /// </summary>
        public void Clear()
        {
            _entries.Clear();
            CurrentDeductionPlanID = 0;
            SelectableDeductionIDs = Array.Empty<int>();
        }

        public MsgData MsgEncode()
        {
            var d = new MsgDataMap();

            var entries = new MsgDataArray();
            foreach (var ed in _entries)
                entries.AddItem(ed.MsgEncode());
            d.PutItem("EntryArray", entries);

            d.PutValue(nameof(CurrentDeductionPlanID), CurrentDeductionPlanID);
            d.PutItem("SelectableDeductionArray", SelectableDeductionIDs.MsgEncode());

            return d;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            var d = data as MsgDataMap;
            if (d == null)
                throw new MsgDataTypeException(GetType().Name);

            var entries = d.GetArray("EntryArray");
            if (entries != null)
            {
                foreach (MsgData msg in entries)
                {
                    var ed = new EmployeeDeduction();
                    ed.MsgDecode(msg);
                    _entries.Add(ed);
                }
            }

            CurrentDeductionPlanID = d.GetValue(nameof(CurrentDeductionPlanID), CurrentDeductionPlanID);

            var selDeductions = new List<int>();
            // The selectable IDs are decoded into a new list, which always replaces
            // SelectableDeductionIDs.
            selDeductions.MsgDecode(d.GetItem("SelectableDeductionArray"));
            SelectableDeductionIDs = selDeductions;
        }
    }
}
