/*
 * Holds a worksheet of allocation rows keyed by account, with header columns each paired with an
 * integer statistic. SetDefaults seeds one blank header and one zero statistic, and
 * InitializeNewWorksheet relies on that when it overwrites FieldHeaders[0] from the chart and adds
 * a first row through AddRow. Encode and Decode store the lists, settings and rows in a message
 * map, with statistics written as text and rows delegated to AllocationsWorksheetRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools
{
    /// <summary>
    /// AllocationsWorksheet
    /// </summary>
    public class AllocationsWorksheet : Worksheet
    {
        // Properties ------------------------------------------------
        // 
        /// <summary>
        /// List of chart fields to list rows by
        /// </summary>
        public List<string> ListedChartFieldNames { get; set; } = new List<string>();


        /// <summary>
        /// Allocation columns
        /// </summary>
        public List<string> FieldHeaders { get; set; } = new List<string>();


        /// <summary>
        /// StatisticList
        /// </summary>
        public List<int> StatisticList { get; set; } = new List<int>(); 
        

        /// <summary>
        /// Rows
        /// </summary>
        public List<AllocationsWorksheetRow> Rows { get; set; } = new List<AllocationsWorksheetRow>();


        /// <summary>
        /// StatisticDescription
        /// </summary>
        public string StatisticDescription { get; set; } = "";


        /// <summary>
        /// DecimalPlaces
        /// </summary>
        public int DecimalPlaces { get; set; }


        /// <summary>
        /// ColumnCount (min of statistics and field headers) for headers/statistics
        /// </summary>
        public int ColumnCount
        {
            get
            {
                // Headers and statistics can differ in length, so only pairs present in both are
                // counted; after SetDefaults this is 1.
                return Math.Min(FieldHeaders.Count, StatisticList.Count);
            }
        }


        // Methods ----------------------------------------------------
        //
        /// <summary>
        /// Constructor
        /// </summary>
        public AllocationsWorksheet()
        {
            SetDefaults();
        }


        /// <summary>
        /// Clear
        /// </summary>
        public override void Clear()
        {
            // The base reset runs before this class's own defaults are reapplied.
            base.Clear();
            SetDefaults();
        }


        /// <summary>
        /// SetDefaults
        /// </summary>
        private void SetDefaults()
        {
            ListedChartFieldNames.Clear();
            FieldHeaders.Clear();
            StatisticList.Clear();
            Rows.Clear();
            DecimalPlaces = 0;
            // Seeds index 0 so InitializeNewWorksheet can assign FieldHeaders[0] without an index
            // error, and gives StatisticList a matching entry.
            FieldHeaders.Add("");
            StatisticList.Add(0);
            StatisticDescription = "Student";
        }


        /// <summary>
        /// AddRow - add a blank row with cells for each allocation header
        /// </summary>
        /// <param name="chart"></param>
        public void AddRow(Chart chart) 
        {
            AllocationsWorksheetRow row = new AllocationsWorksheetRow(){ Account = ""};
            // The account is the concatenation of zero-filled segments for every chart field not
            // listed as a column: fields of lengths 2, 4 and 3, with the third one listed, give
            // "000000".
            foreach (ChartField field in chart.AccountFields)
            {
                if (!ListedChartFieldNames.Contains(field.Name))
                {
                    string value = "";
                    value = value.PadRight(field.Length, '0');
                    row.Account += value;
                }
            }
            // One non-editable zero cell per header, so the row width follows FieldHeaders.Count,
            // not ColumnCount.
            for (int ii = 0; ii < FieldHeaders.Count; ii++)
            {
                row.Cells.Add(new AllocationsWorksheetCell { Editable = false, Value = 0M });
            }
            Rows.Add(row);
        }


        /// <summary>
        /// InitializeNewWorksheet - make allocation header columns based on the chart, add an initial row
        /// </summary>
        /// <param name="chart"></param>
        public override void InitializeNewWorksheet(Chart chart)
        {
            // Builds one zero-filled pattern per listed field, in the order of
            // ListedChartFieldNames: listed fields of lengths 3 and 2 give "000" and "00", which
            // the next line joins to "000-00".
            var headers = from fieldName in ListedChartFieldNames
                          let field = chart.AccountFields.FirstOrDefault(field => field.Name == fieldName)
                          select "".PadRight(field.Length, '0');

            FieldHeaders[0] = String.Join("-", headers);
            // Adds the worksheet's first row, whose account covers the chart fields that are not
            // shown as columns.
            AddRow(chart);
        }


        // Serializable Methods -------------------------------------
        // 
        /// <summary>
        /// Encode
        /// </summary>
        /// <returns></returns>
        public override Engine.MsgDataMap Encode()
        {
            var map = new Engine.MsgDataMap();

            map.PutItem("ChartFields", Engine.Extensions.MsgEncode(ListedChartFieldNames));
            map.PutItem("FieldHeaders", Engine.Extensions.MsgEncode(FieldHeaders));
            map.PutValue("StatisticDescription", StatisticDescription);
            map.PutValue("DecimalPlaces", DecimalPlaces);

            // Statistics go out as strings in scalars; Decode parses them back with int.TryParse.
            var statisticArray = new Engine.MsgDataArray();
            foreach (var stat in StatisticList)
            {
                statisticArray.AddItem(new Engine.MsgDataScalar(stat.ToString()));
            }
            map.PutItem("StatisticArray", statisticArray);

            var rowArray = new Engine.MsgDataArray();
            foreach (var row in Rows)
            {
                rowArray.AddItem(row.MsgEncode());
            }
            map.PutItem("RowArray", rowArray);

            return map;
        }


        /// <summary>
        /// Decode
        /// </summary>
        /// <param name="dataMap"></param>
        public override void Decode(Engine.MsgDataMap dataMap)
        {
            // Resets everything first, so a null map leaves a default worksheet rather than stale
            // data.
            SetDefaults();
            if (dataMap == null)
                return;

            Engine.Extensions.MsgDecode(ListedChartFieldNames, dataMap.GetItem("ChartFields"));
            Engine.Extensions.MsgDecode(FieldHeaders, dataMap.GetItem("FieldHeaders"));
            
            StatisticDescription = dataMap.GetValue("StatisticDescription", StatisticDescription);
            DecimalPlaces = dataMap.GetValue("DecimalPlaces", DecimalPlaces);

            // Cleared so the seeded zero from SetDefaults does not stay in front of the decoded
            // values.
            StatisticList.Clear();
            var sa = dataMap.GetArray("StatisticArray");
            if (sa != null)
            {
                // The foreach casts each element to MsgDataScalar, so an element of another type
                // throws InvalidCastException.
                foreach (Engine.MsgDataScalar ds in sa)
                {
                    // A value that fails to parse still adds 0, which keeps each statistic at the
                    // same index as its header.
                    int.TryParse(ds.Data, out int stat);
                    StatisticList.Add(stat);
                }
            }

            Rows.Clear();
            var ra = dataMap.GetArray("RowArray");
            if (ra != null)
            {
                foreach (Engine.MsgData rd in ra)
                {
                    var row = new AllocationsWorksheetRow();
                    // Each row decodes itself and throws MsgDataTypeException if its element is
                    // not a map.
                    row.MsgDecode(rd);
                    Rows.Add(row);
                }
            }
        }
    }
}
