/*
 * One row of the proration grid: an account, a description, a total and an ordered list of cells.
 * A row encodes to a map whose CellArray holds one Editable/Value map per cell, in list order.
 * Decoding rebuilds the cells from that array.
 */
using System.Collections.Generic;
using System.Linq;
using Analytic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ProratedAllocWorksheetRow : IMsgEncodable
    {
        public string Account { get; set; } = "";
        public string Description { get; set; } = "";
        public decimal Total { get; set; }
        public List<ProratedAllocWorksheetCell> Cells { get; set; } = new List<ProratedAllocWorksheetCell>();

        public void Clear()
        {
            this.Account = "";
            this.Description = "";
            this.Total = 0.0M;
            // Assigns a new list instead of emptying the old one, so a list obtained earlier from
            // Cells is left untouched.
            this.Cells = new List<ProratedAllocWorksheetCell>();
        }

        public ProratedAllocWorksheetRow Clone() => MsgEncodableClone.Clone<ProratedAllocWorksheetRow>(this);

        public MsgData MsgEncode()
        {
            MsgDataMap msgDataMap = new MsgDataMap();
            msgDataMap.PutValue("Account", this.Account);
            msgDataMap.PutValue("Description", this.Description);
            msgDataMap.PutValue("Total", this.Total);
            MsgDataArray msgDataArray = new MsgDataArray();
            foreach (ProratedAllocWorksheetCell cell in this.Cells)
            {
                MsgDataMap root = new MsgDataMap();
                root.PutValue("Editable", cell.Editable);
                root.PutValue("Value", cell.Value);
                msgDataArray.AddItem(root);
            }
            msgDataMap.PutItem("CellArray", msgDataArray);
            return msgDataMap;
        }

        public void MsgDecode(MsgData data)
        {
            // Clearing runs before the type check, so a non-map input leaves the row empty and
            // then throws.
            this.Clear();
            if (!(data is MsgDataMap msgDataMap))
                throw new MsgDataTypeException(this.GetType().Name);
            this.Account = msgDataMap.GetValue("Account", this.Account);
            this.Description = msgDataMap.GetValue("Description", this.Description);
            this.Total = msgDataMap.GetValue("Total", this.Total);
            // A missing CellArray leaves the row with no cells. Each element must be a map,
            // because Cast throws on any other item.
            if (msgDataMap.GetArray("CellArray") is MsgDataArray msgDataArray)
            {
                foreach (MsgDataMap msgDataMap1 in msgDataArray.Cast<MsgDataMap>())
                {
                    // Missing keys give a read-only zero cell.
                    ProratedAllocWorksheetCell allocWorksheetCell = new ProratedAllocWorksheetCell()
                    {
                        Editable = msgDataMap1.GetValue("Editable", false),
                        Value = msgDataMap1.GetValue("Value", 0.0M)
                    };
                    this.Cells.Add(allocWorksheetCell);
                }
            }
        }
    }
}
