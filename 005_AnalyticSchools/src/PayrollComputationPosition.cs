/*
 * Represents one position within an employee's payroll computation: an ID, a series of base
 * salaries and a list of named extra pays, each converted to and from a MsgDataMap.
 * PayrollComputationEmployee.ComputeTotals relies on these arrays having the same length across
 * positions.
 */
using Analytic.Engine;
using System.Linq;
using System.Collections.Generic;

namespace Analytic.Schools
{
    public class PayrollComputationPosition : IMsgEncodable
    {
        private int _posnID;
        private decimal[] _baseSalaries = new decimal[0];
        private List<PayrollComputationExtraPay> _extraPays = new List<PayrollComputationExtraPay>();

        public int PosnID
        {
            get => _posnID;
            set => _posnID = value;
        }
        public decimal[] BaseSalaries
        {
            get => _baseSalaries;
            set => _baseSalaries = value;
        }
        public List<PayrollComputationExtraPay> ExtraPays
        {
            get => _extraPays;
            set => _extraPays = value;
        }

        /// <summary>
        /// Replaces the salary array but empties the existing extra-pay list in place, so any other
        /// holder of that list sees it emptied too.
        /// </summary>
        public void Clear()
        {
            PosnID = 0;
            BaseSalaries = new decimal[0];
            ExtraPays.Clear();
        }

        public MsgData MsgEncode()
        {
            var contents = new MsgDataMap();
            contents.PutValue("PosnID", PosnID);
            // Salaries go out as culture-formatted strings and are parsed back with
            // decimal.TryParse in MsgDecode, mirroring PayrollComputationExtraPay.
            contents.PutItem("BaseSalaryArray", _baseSalaries.Select(x=>x.ToString()).MsgEncode());
            contents.PutItem("ExtraPayArray", MsgDataArray.CreateFromObjects(_extraPays));
            return contents;
        }

        public void MsgDecode(MsgData data)
        {
            var contents = data as MsgDataMap;
            if(contents == null)
                throw new MsgDataTypeException(GetType().Name);

            contents.GetValue("PosnID", ref _posnID);

            // Without a BaseSalaryArray key the existing salaries are kept; unparsable entries
            // become 0.
            if (contents.ContainsKey("BaseSalaryArray"))
            {
                var salaryStrings = new List<string>();
                salaryStrings.MsgDecode(contents.GetItem("BaseSalaryArray"));
                _baseSalaries = new decimal[salaryStrings.Count];
                for (int i = 0; i < salaryStrings.Count; i++)
                {
                    decimal.TryParse(salaryStrings[i], out var d);
                    _baseSalaries[i] = d;
                }
            }

            // Extra pays are always cleared and rebuilt, so a missing ExtraPayArray leaves an
            // empty list rather than earlier entries.
            ExtraPays.Clear();
            var array = contents.GetArray("ExtraPayArray");
            if (array != null)
            {
                foreach (var item in array)
                {
                    var amount = new PayrollComputationExtraPay();
                    amount.MsgDecode(item);
                    ExtraPays.Add(amount);
                }
            }
        }
    }
}
