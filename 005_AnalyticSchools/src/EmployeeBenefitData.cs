/*
 * Groups an employee's benefit rows into two lists, Entries and Computations, together with the
 * current plan names and the selectable benefit names, and serializes the whole set as one map.
 * Each list becomes an array of EmployeeBenefit maps. MsgDecode rebuilds each row by decoding it
 * into a new EmployeeBenefit.
 */
using Analytic.Engine;
using System;
using System.Collections.Generic;

namespace Analytic.Schools
{
    public class EmployeeBenefitData : IMsgEncodable
    {
        /// <summary>
        /// Setting Entries or Computations replaces the backing list, so Clear, MsgEncode and
        /// MsgDecode then work on the list the caller supplied.
        /// </summary>
        public List<EmployeeBenefit> Entries
        {
            get { return _entries; }
            set { _entries = value; }
        }
        public List<EmployeeBenefit> Computations
        {
            get { return _computations; }
            set { _computations = value; }
        }
        public string CurrentBenefitPlan { get; set; } = "";
        public string CurrentRetirementPlan { get; set; } = "";
        public IEnumerable<string> SelectableBenefits { get; set; } = Array.Empty<string>();

        private List<EmployeeBenefit> _entries = new List<EmployeeBenefit>();
        private List<EmployeeBenefit> _computations = new List<EmployeeBenefit>();

        /// <summary>
        /// Empties only the two lists. CurrentBenefitPlan, CurrentRetirementPlan and
        /// SelectableBenefits keep their values.
        /// </summary>
        public void Clear()
        {
            _entries.Clear();
            _computations.Clear();
        }

        public MsgData MsgEncode()
        {
            var d = new MsgDataMap();

            var entries = new MsgDataArray();
            foreach (var eb in _entries)
                entries.AddItem(((IMsgEncodable)eb).MsgEncode());
            d.PutItem("EntryArray", entries);

            var computations = new MsgDataArray();
            foreach (var eb in _computations)
                computations.AddItem(((IMsgEncodable)eb).MsgEncode());
            d.PutItem("ComputationArray", computations);

            d.PutValue(nameof(CurrentBenefitPlan), CurrentBenefitPlan);
            d.PutValue(nameof(CurrentRetirementPlan), CurrentRetirementPlan);
            d.PutItem("SelectableBenefitArray", SelectableBenefits.MsgEncode());

            return d;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            var d = data as MsgDataMap;
            if (d == null)
                throw new MsgDataTypeException(GetType().Name);

            var entries = d.GetArray("EntryArray");
            // A missing array leaves the list empty. Rows are added in array order.
            if (entries != null)
            {
                foreach (MsgData msg in entries)
                {
                    var b = new EmployeeBenefit();
                    ((IMsgEncodable)b).MsgDecode(msg);
                    _entries.Add(b);
                }
            }

            entries = d.GetArray("ComputationArray");
            if (entries != null)
            {
                foreach (MsgData msg in entries)
                {
                    var b = new EmployeeBenefit();
                    ((IMsgEncodable)b).MsgDecode(msg);
                    _computations.Add(b);
                }
            }

            // Clear did not reset these plan strings, so the value each held before this call is
            // what GetValue receives as its second argument.
            CurrentBenefitPlan = d.GetValue(nameof(CurrentBenefitPlan), CurrentBenefitPlan);
            CurrentRetirementPlan = d.GetValue(nameof(CurrentRetirementPlan), CurrentRetirementPlan);

            // SelectableBenefits is always replaced with a new list, which stays empty when the
            // map has no SelectableBenefitArray.
            var selBenefits = new List<string>();
            entries = d.GetArray("SelectableBenefitArray");
            if (entries != null)
                selBenefits.MsgDecode(entries);
            SelectableBenefits = selBenefits;
        }
    }
}
