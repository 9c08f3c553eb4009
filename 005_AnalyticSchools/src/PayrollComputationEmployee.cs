/*
 * Carries one employee's payroll computation: per-position salary and extra-pay arrays, plus
 * nested lists of categorized salary and FTE amounts. MsgDecode fills the positions and reads the
 * raw category entries. It then passes those entries through ProcessRetirementData, which parses
 * each category key into retirement type, pay type, account and position ID. Finally it calls
 * ComputeTotals to build a summed position. GetFteMatchingCategory later searches the processed
 * lists by those parsed fields. Totals stays null until ComputeTotals runs, either from MsgDecode
 * or by a direct call.
 */
using System.Collections.Generic;
using Analytic.Engine;
using System.Linq;

namespace Analytic.Schools
{
    public class PayrollComputationEmployee : IMsgEncodable
    {
        private int _empID;
        private string _name = "";
        private List<PayrollComputationPosition> _positions = new List<PayrollComputationPosition>();
        /// <summary>
        /// The outer list groups entries as received. Encoding, decoding and processing all keep
        /// this shape, with one inner list per received group even when every entry in it is
        /// dropped.
        /// </summary>
        private List<List<PayrollCategorizedAmount>> _categorizedAmounts = new List<List<PayrollCategorizedAmount>>();
        private PayrollComputationPosition _totals;


        public int EmpID
        {
            get => _empID;
            set => _empID = value;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public List<PayrollComputationPosition> Positions
        {
            get => _positions;
            set => _positions = value;
        }

        public List<List<PayrollCategorizedAmount>> CategorizedAmounts
        {
            get => _categorizedAmounts;
            set => _categorizedAmounts = value;
        }

        public PayrollComputationPosition Totals => _totals;

        /// <summary>
        /// Resets identity and positions only; categorized amounts and Totals keep their previous
        /// contents.
        /// </summary>
        public void Clear()
        {
            EmpID = 0;
            Name = "";
            Positions.Clear();
        }


        /// <summary>
        /// Each categorized amount is written as a small map inside a nested array, mirroring the
        /// list-of-lists shape. Only the raw CategoryKey is sent, not the parsed fields, which
        /// MsgDecode rebuilds from it.
        /// </summary>
        public MsgData MsgEncode()
        {
            var contents = new MsgDataMap();
            contents.PutValue("EmpID", EmpID);
            contents.PutValue("Name", Name);
            contents.PutItem("PositionArray", MsgDataArray.CreateFromObjects(_positions));
            var ra = new MsgDataArray();
            foreach (var appropriationList in _categorizedAmounts)
            {
                var arr = new MsgDataArray();
                foreach (var appropriation in appropriationList)
                {
                    var map = new MsgDataMap();
                    map.PutValue("Category", appropriation.CategoryKey);
                    map.PutValue("Salary", appropriation.Salary);
                    map.PutValue("Fte", appropriation.Fte);
                    arr.AddItem(map);
                }

                ra.AddItem(arr);
            }

            contents.PutItem("RetirementDataArray", ra);
            return contents;
        }

        public void MsgDecode(MsgData data)
        {
            if (!(data is MsgDataMap contents))
                throw new MsgDataTypeException(GetType().Name);
            contents.GetValue("EmpID", ref _empID);
            contents.GetValue("Name", ref _name);
            // Positions are cleared first so decoding replaces, rather than appends to, any
            // earlier positions.
            Positions.Clear();
            var array = contents.GetArray("PositionArray");
            if (array != null)
            {
                foreach (var item in array)
                {
                    var s = new PayrollComputationPosition();
                    s.MsgDecode(item);
                    Positions.Add(s);
                }
            }


            // Appropriation data
            var appropriations = new List<List<PayrollCategorizedAmount>>();
            array = contents.GetArray("RetirementDataArray");
            if (array != null)
            {
                // Cast expects every element to be an array and every inner element a map; any
                // other item type throws InvalidCastException.
                foreach (var item in array.Cast<MsgDataArray>())
                {
                    var appropriationList = new List<PayrollCategorizedAmount>();
                    appropriations.Add(appropriationList);

                    foreach (var map in item.Cast<MsgDataMap>())
                    {
                        var key = "";
                        decimal salary = 0;
                        decimal fte = 0;
                        map.GetValue("Category", ref key);
                        map.GetValue("Salary", ref salary);
                        map.GetValue("FTE", ref fte);

                        var appropriation = new PayrollCategorizedAmount
                        {
                            CategoryKey = key,
                            Salary = salary,
                            Fte = fte
                        };
                        appropriationList.Add(appropriation);
                    }
                }
            }

            // ProcessRetirementData replaces _categorizedAmounts wholesale, and ComputeTotals
            // rebuilds Totals from the positions decoded above, so both must follow the reads.
            ProcessRetirementData(appropriations);
            ComputeTotals();
        }

        /// <summary>
        /// Keeps only entries whose key splits on '|' into exactly four parts with a nonzero
        /// integer fourth part. For example "A|B|C|42" yields RetirementType A, PayType B, Account
        /// C and PosnID 42. "A|B|C" is skipped, and so is "A|B|C|x", because a failed int.TryParse
        /// leaves 0.
        /// </summary>
        private void ProcessRetirementData(List<List<PayrollCategorizedAmount>> retirementData)
        {
            _categorizedAmounts = new List<List<PayrollCategorizedAmount>>();
            foreach (var appropriationList in retirementData)
            {
                var processedList = new List<PayrollCategorizedAmount>();
                _categorizedAmounts.Add(processedList);
                foreach (var appropriation in appropriationList)
                {
                    var key = appropriation.CategoryKey;
                    var parts = key.Split('|');
                    if (parts.Length != 4)
                        continue;
                    var newAppropriation = new PayrollCategorizedAmount
                    {
                        CategoryKey = key,
                        RetirementType = parts[0],
                        PayType = parts[1],
                        Account = parts[2]
                    };
                    int.TryParse(parts[3], out var positionID);
                    if (positionID == 0)
                        continue;
                    newAppropriation.PosnID = positionID;
                    newAppropriation.Salary = appropriation.Salary;
                    newAppropriation.Fte = appropriation.Fte;
                    processedList.Add(newAppropriation);
                }
            }
        }

        /// <summary>
        /// Sums the positions index by index into a fresh Totals. The array length n comes from the
        /// first position. Every position's BaseSalaries and every extra pay's Amounts must
        /// therefore hold at least n entries, or the loop throws IndexOutOfRangeException; entries
        /// beyond n are ignored. With no positions, Totals is an empty position with zero-length
        /// arrays.
        /// </summary>
        public void ComputeTotals()
        {
            _totals = new PayrollComputationPosition();
            if(_positions.Count == 0)
                return;
            var n = _positions[0].BaseSalaries.Length;
            _totals.BaseSalaries = new decimal[n];
            System.Array.Clear(_totals.BaseSalaries, 0, _totals.BaseSalaries.Length);
            foreach (var position in _positions)
            {
                // Example: base salaries [100, 200] and [50, 25] give totals [150, 225].
                for (int i = 0; i < n; i++)
                    _totals.BaseSalaries[i] += position.BaseSalaries[i];
                foreach (var extraPay in position.ExtraPays)
                {
                    // Extra pays are merged by exact Name, so two positions each paying a Name of
                    // Stipend add into one total row, created with n zeroed amounts when that name
                    // is first seen.
                    var total = _totals.ExtraPays.Find(x => x.Name == extraPay.Name);
                    if (total == null)
                    {
                        total = new PayrollComputationExtraPay()
                        {
                            Name = extraPay.Name,
                            Amounts = new decimal[n]
                        };
                        _totals.ExtraPays.Add(total);
                    }

                    for (int i = 0; i < n; i++)
                        total.Amounts[i] += extraPay.Amounts[i];
                }
            }
        }

        /// <summary>
        /// Sums Fte over every inner list for entries whose parsed retirement type, pay type,
        /// account and position ID all equal the argument's; CategoryKey and Salary are ignored.
        /// Two matches of 0.5 in separate lists give 1.0, and no match gives 0.
        /// </summary>
        public decimal GetFteMatchingCategory(PayrollCategorizedAmount amount)
        {
            decimal result = 0;
            foreach (var appropriationList in _categorizedAmounts) 
            {
                var r = appropriationList
                    .Where(x => x.RetirementType == amount.RetirementType && 
                                x.PayType == amount.PayType && 
                                x.Account == amount.Account &&
                                x.PosnID == amount.PosnID)
                    .Select(x => x.Fte)
                    .Sum();
                result += r;
            }

            return result;
        }
    }
}
