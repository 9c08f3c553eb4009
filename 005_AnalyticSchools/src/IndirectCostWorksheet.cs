/*
 * Holds the indirect cost worksheet's chosen chart field names, rows, rounding places and account
 * selection, and encodes them into one MsgDataMap with a nested row array. Decode rebuilds the
 * field names and rows from scratch and decodes Accounts into the existing collection.
 */
using Analytic.Engine;
using System.Collections.Generic;

namespace Analytic.Schools {
    /// <summary>
    /// Indirect Cost (IC) Worksheet
    /// </summary>
    public class IndirectCostWorksheet : Worksheet {

        public List<string> SelectedChartFieldNames { get; set; } = new List<string>();

        public List<IndirectCostRow> Rows { get; set; } = new List<IndirectCostRow>();

        public int DecimalPlaces { get; set; }

        public AccountSelectionCollection Accounts { get; set; } = new AccountSelectionCollection();

        public override void Clear() {
            base.Clear();
            SetDefaults();
        }

        public IndirectCostWorksheet() {
            SetDefaults();
        }

        /// <summary>
        /// Shared by the constructor, Clear and Decode; it empties the field names and rows and
        /// restores two decimal places, without touching Accounts.
        /// </summary>
        private void SetDefaults() {
            this.SelectedChartFieldNames.Clear();
            Rows.Clear();

            this.DecimalPlaces = 2;
        }

        public void AddRow() {
            IndirectCostRow row = new IndirectCostRow();
            this.Rows.Add(row);
            
        }

        /// <summary>
        /// The chart is not used; a new worksheet starts with one empty row.
        /// </summary>
        public override void InitializeNewWorksheet(Chart chart) {
            AddRow();
        }

        public override MsgDataMap Encode() {
            MsgDataMap map = new MsgDataMap();
            map.PutItem("ChartFields", SelectedChartFieldNames.MsgEncode());
            map.PutValue("DecimalPlaces", DecimalPlaces);

            var array = new MsgDataArray();
            foreach (var nextRow in Rows) {
                array.AddItem(nextRow.MsgEncodeData());
            }

            map.PutItem("RowArray", array);
            map.EncodeObject("Accounts", Accounts);

            return map;
        }

        public override void Decode(MsgDataMap data) {
            // A null map leaves the worksheet at its defaults.
            SetDefaults();

            if (data == null) return;

            SelectedChartFieldNames.MsgDecode(data.GetItem("ChartFields"));
            // If the key is missing, the default of 2 set by SetDefaults is kept.
            DecimalPlaces = data.GetValue("DecimalPlaces", DecimalPlaces);

            Rows.Clear();
            var array = data.GetArray("RowArray");
            if (array != null) {
                foreach (var nextData in array) {
                    IndirectCostRow row = new IndirectCostRow();
                    // Each element must be a map, or the row's decode throws MsgDataTypeException.
                    row.MsgDecodeData(nextData);
                    Rows.Add(row);
                }
            }

            data.DecodeObject("Accounts", Accounts);
        }
    }
}
