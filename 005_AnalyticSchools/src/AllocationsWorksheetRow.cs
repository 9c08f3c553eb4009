/*
 * Holds one worksheet row: an account string, a description, per-school and per-statistic amounts,
 * and a list of cells. MsgEncode writes each cell as a small map of Editable and Value because the
 * cell class has no encoding of its own, and MsgDecode rebuilds the cells from those maps after
 * clearing the row.
 */
using System.Collections.Generic;

namespace Analytic.Schools
{
    /// <summary>
    /// An AllocationsWorksheetRow
    /// </summary>
    public class AllocationsWorksheetRow: Analytic.Engine.IMsgEncodable
    {
        // Properties ----------------------------------------------
        //
        /// <summary>
        /// Account
        /// </summary>
        public string Account { get; set; } = "";


        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; } = "";


        /// <summary>
        /// PerSchool
        /// </summary>
        public decimal PerSchool { get; set; }


        /// <summary>
        /// PerStatistic
        /// </summary>
        public decimal PerStatistic { get; set; }


        /// <summary>
        /// CellValues
        /// </summary>
        public List<AllocationsWorksheetCell> Cells { get; set; } = new List<AllocationsWorksheetCell>();


        // Methods ------------------------------------------------
        // 
        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            Account = "";
            Description = "";
            PerSchool = 0;
            PerStatistic = 0;
            Cells.Clear();
        }


        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public AllocationsWorksheetRow Clone()
        {
            // Delegates to the engine's clone helper for IMsgEncodable objects, which this row is.
            return Engine.MsgEncodableClone.Clone(this);
        }


        /// <summary>
        /// MsgEncode
        /// </summary>
        /// <returns></returns>
        public Engine.MsgData MsgEncode()
        {
            Engine.MsgDataMap map = new Engine.MsgDataMap();
            map.PutValue("Account", Account);
            map.PutValue("Description", Description);
            map.PutValue("PerSchool", PerSchool);
            map.PutValue("PerStatistic", PerStatistic);

            // Cells are encoded in list order, so a cell's position in CellArray matches its
            // position in Cells.
            Engine.MsgDataArray array = new Engine.MsgDataArray();
            foreach (var cell in Cells)
            {
                Engine.MsgDataMap data = new Engine.MsgDataMap();
                data.PutValue("Editable", cell.Editable);
                data.PutValue("Value", cell.Value);
                array.AddItem(data);
            }
            map.PutItem("CellArray", array);
            return map;
        }


        /// <summary>
        /// MsgDecode
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="Engine.MsgDataTypeException">Thrown if data is not MsgDataMap</exception>
        public void MsgDecode(Engine.MsgData data)
        {
            // Clearing first empties Cells, so decoded cells replace existing ones rather than
            // being appended to them, and the fallbacks below are zero or empty.
            Clear();
            if (data as Engine.MsgDataMap is not Engine.MsgDataMap map)
                throw new Engine.MsgDataTypeException(GetType().Name);

            Account = map.GetValue("Account", Account);
            Description = map.GetValue("Description", Description);
            PerSchool = map.GetValue("PerSchool", PerSchool);
            PerStatistic = map.GetValue("PerStatistic", PerStatistic);

            Engine.MsgDataArray ma = map.GetArray("CellArray");
            if (ma != null)
            {
                // The foreach casts each element to MsgDataMap, so a non-map element throws
                // InvalidCastException; a missing CellArray leaves the row with no cells.
                foreach (Engine.MsgDataMap md in ma)
                {
                    // Each cell's keys are read with fallbacks of false and 0.
                    var cell = new AllocationsWorksheetCell()
                    {
                        Editable = md.GetValue("Editable", false),
                        Value = md.GetValue("Value", 0M)
                    };
                    Cells.Add(cell);
                }
            }
        }
    }
}
