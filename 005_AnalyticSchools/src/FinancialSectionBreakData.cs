/*
 * Holds a financial report's section breaks and sort entries together with two display switches,
 * and serializes the two lists as arrays of encoded FinancialSectionBreak items. The optional
 * Chart is not encoded. During decoding it resolves each item's ChartField from its
 * ChartFieldCode, so setting the chart before MsgDecode yields breaks that are already resolved.
 * Clear empties both lists and resets the switches but leaves Chart as it is.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class FinancialSectionBreakData: IMsgEncodable
    {
        //*--
        //*-- Properties
        //*--
        public Chart? Chart { get; set; }
        /// <summary>
        /// Chart is not reset by Clear and is not written by MsgEncode. The owning document sets it
        /// through SetChart.
        /// </summary>
        public bool RepeatSectionHeadings { get; set; }
        public bool ShowAccountLines { get; set; }
        /// <summary>
        /// Both lists are get-only and cleared in place, so any code holding a reference to them
        /// sees the changes.
        /// </summary>
        public List<FinancialSectionBreak> Breaks { get; } = new List<FinancialSectionBreak>();
        public List<FinancialSectionBreak> Sort { get; } = new List<FinancialSectionBreak>();


        //*-----------------------------------------
        //*-- constructor
        public FinancialSectionBreakData()
        {
            Clear();
        }   // constructor


        //*-----------------------------------------
        //*-- Clear
        //*-----------------------------------------
        public void Clear()
        {
            Breaks.Clear();
            Sort.Clear();
            RepeatSectionHeadings = false;
            ShowAccountLines = false;
        }   // Clear


        //*---------------------------------
        //*-- MsgEncode
        //*---------------------------------
        public MsgData MsgEncode()
        {
            // Each list is encoded as its own array in list order, so a break that appears in both
            // lists is encoded twice.
            MsgDataMap data = new MsgDataMap();
            var breaks = new MsgDataArray();

            foreach (FinancialSectionBreak breakData in Breaks)
            {
                breaks.AddItem(breakData.MsgEncode());
            }   // foreach
            data.PutItem("Breaks", breaks);

            var sort = new MsgDataArray();
            foreach (var breakData in Sort)
            {
                sort.AddItem(breakData.MsgEncode());
            }   // foreach
            data.PutItem("Sort", sort);

            data.PutValue("RepeatSectionHeadings", RepeatSectionHeadings);
            data.PutValue("ShowAccountLines", ShowAccountLines);
            return data;
        }   // MsgEncode


        //*-----------------------------
        //*-- MsgDecode
        //*-----------------------------
        public void MsgDecode(MsgData data)
        {
            // Clear runs first, so a missing array leaves its list empty and missing switches stay
            // false.
            Clear();

            var map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(this.GetType().Name);

            MsgDataArray? breaks = map.GetArray("Breaks");
            if (breaks != null)
            {
                // Each item becomes a new FinancialSectionBreak in stored order. Breaks that were
                // shared between Breaks and Sort before encoding come back as separate objects.
                foreach (MsgData item in breaks)
                {
                    FinancialSectionBreak breakData = new FinancialSectionBreak();
                    breakData.MsgDecode(item);

                    // populate the chart fields
                    if (Chart != null)
                        breakData.ChartField = Chart.GetChartField(breakData.ChartFieldCode);

                    // With no Chart set, ChartField stays null here and ToString shows the code,
                    // until the document's SetChart resolves the entries in Breaks.
                    Breaks.Add(breakData);
                }   // foreach
            }   // if

            MsgDataArray? sort = map.GetArray("Sort");
            if (sort != null)
            {
                foreach (MsgData item in sort)
                {
                    FinancialSectionBreak breakData = new FinancialSectionBreak();
                    breakData.MsgDecode(item);

                    // populate the chart fields
                    if (Chart != null)
                        breakData.ChartField = Chart.GetChartField(breakData.ChartFieldCode);

                    // Sort entries are resolved only at this point. The document's SetChart does
                    // not revisit Sort, so these keep a null ChartField if no chart was set when
                    // they were decoded.
                    Sort.Add(breakData);
                }   // foreach
            }   // if

            // The two switches fall back to false, the values Clear just set, when their keys are
            // absent.
            RepeatSectionHeadings = map.GetValue("RepeatSectionHeadings", RepeatSectionHeadings);
            ShowAccountLines = map.GetValue("ShowAccountLines", ShowAccountLines);
        }   // MsgDecode
    }   // class FinancialSectionBreakData
}   // namespace Analytic.Schools
