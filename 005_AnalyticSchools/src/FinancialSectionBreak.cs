/*
 * A section break for financial reports. On top of the base SectionBreak it holds the kind of
 * field it breaks on, a chart field code, the ChartField resolved from that code, and a
 * DescriptionsOnly switch. Clear makes it a Chart break with no code. Encoding adds these values
 * to the base's own map, and decoding restores the code but not ChartField, which the owner
 * resolves from a chart afterwards. ToString gives the display label for each supported field
 * type.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class FinancialSectionBreak: SectionBreak
    {
        //*--
        //*-- Properties
        //*--
        public FinancialFieldType FieldType { get; set; }
        public string ChartFieldCode { get; set; } = "";
        /// <summary>
        /// ChartField is never encoded. After decoding it stays null until something looks it up
        /// from ChartFieldCode, as FinancialSectionBreakData.MsgDecode and the document's SetChart
        /// do.
        /// </summary>
        public ChartField? ChartField { get; set; }
        public bool DescriptionsOnly { get; set; }
        

        //*---------------------------
        //*-- constructor
        //*---------------------------
        public FinancialSectionBreak()
        {
            Clear();
        }   // FinancialSectionBreak


        //*-------------------------
        //*-- Clear
        //*-------------------------
        public override void Clear()
        {
            base.Clear();
            
            FieldType = FinancialFieldType.Chart;
            ChartFieldCode = "";
            ChartField = null;
            DescriptionsOnly = false;
        }   // Clear


        //*-------------------------------
        //*-- MsgEncode
        //*-------------------------------
        public override MsgData MsgEncode()
        {
            // Adds this class's keys to the map the base returns, instead of nesting the base
            // under its own key. If the base result is not a map, it throws MsgDataTypeException.
            var data = base.MsgEncode() as MsgDataMap;
            if (data == null)
                throw new MsgDataTypeException(this.GetType().Name);

            // FieldType is written as its integer value.
            data.PutValue("Fieldtype", (int)FieldType);
            data.PutValue("ChartFieldCode", ChartFieldCode);
            data.PutValue("DescriptionsOnly", DescriptionsOnly);

            return data;
        }   // MsgEncode


        //*--------------------------------
        //*-- MsgDecode
        //*--------------------------------
        public override void MsgDecode(MsgData data)
        {
            // Clear runs first, so absent keys leave the Chart field type, an empty code and
            // DescriptionsOnly false. ChartField is also reset to null.
            Clear();

            base.MsgDecode(data);
            var map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(this.GetType().Name);

            // FieldType changes only when its key is present.
            if (map.ContainsKey("FieldType"))
                FieldType = (FinancialFieldType)map.GetInt32("FieldType", 0);

            ChartFieldCode = map.GetValue("ChartFieldCode", ChartFieldCode);
            DescriptionsOnly = map.GetValue("DescriptionsOnly", DescriptionsOnly);
        }   // MsgDecode


        //*-------------------------------
        //*-- ToString
        //*-------------------------------
        public override string ToString()
        {
            // A Chart break shows the resolved field's Name, or the raw ChartFieldCode while
            // ChartField is null. GrandTotal, IncomeExpense and Account have fixed labels, and any
            // other field type throws.
            switch (FieldType)
            {
                case FinancialFieldType.Chart:
                    if (ChartField == null)
                        return ChartFieldCode;
                    return ChartField.Name;

                case FinancialFieldType.GrandTotal:
                    return "Grand Total";

                case FinancialFieldType.IncomeExpense:
                    return "Income/Expense";

                case FinancialFieldType.Account:
                    return "Account";

                default:
                    throw new Exception("The Financial Section Break field type does not have a string representation.");
            }
        }   // ToString
    }   // FinancialSectionBreak
}   // namespace Analytic.Schools
