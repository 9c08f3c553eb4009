/*
 * Holds the options of a position comparison report: two version and year pairs, family and
 * department lists, a totaling mode and several display flags. It converts them to and from a
 * MsgDataMap. SetDefaults resets the flags, years and versions, puts a single "(ALL)" entry in
 * each list, and sets landscape pages and two fonts. The constructor, Clear (after the base reset)
 * and MsgDecode (before reading) all call it. The lists are encoded as nested items and the
 * totaling mode as its enum name.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Document for the PositionComparisonsReport
    /// </summary>
    public class PositionComparisonReportDocument : SSReportDocument, IReportDepartmentListOwner, IReportFamilyListOwner
    {
        /// <summary>
        /// SetDefaults places this as the only entry of both Families and Departments. It stays
        /// there after decoding when the map has no entry for that list.
        /// </summary>
        public const string AllText = "(ALL)";

        public bool SubtotalJobClassification { get; set; }

        public bool IncludeFunctionSubject { get; set; }

        public bool SubsectionFunctionSubject { get; set; }

        public bool ShowGrandTotal { get; set; }

        public bool ShowDifferencesOnly { get; set; }

        /// <summary>
        /// SetDefaults empties and refills this list in place, so the same List object is kept
        /// unless a caller assigns a new one through the setter.
        /// </summary>
        public List<string> Families { get; set; } = new List<string>();

        public List<string> Departments { get; set; } = new List<string>();

        public string Version1 { get; set; } = "";

        public int Year1 { get; set; }

        public string Version2 { get; set; } = "";

        public int Year2 { get; set; }

        public bool ShowByAccount { get; set; }

        public PositionComparisonReportTotalingMode TotalBy { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public PositionComparisonReportDocument()
        {
            SetDefaults();
        }

        /// <summary>
        /// Clear the document
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            SetDefaults();
        }

        /// <summary>
        /// Set up the default values
        /// </summary>
        private void SetDefaults()
        {
            // Clearing before adding leaves exactly one "(ALL)" entry in each list, however many
            // times the defaults run.
            Families.Clear();
            Families.Add(AllText);
            Departments.Clear();
            Departments.Add(AllText);
            IncludeFunctionSubject = false;
            SubtotalJobClassification = false;
            SubsectionFunctionSubject = false;
            ShowGrandTotal = false;
            ShowDifferencesOnly = false;
            ShowByAccount = false;
            Version1 = Version2 = "";
            Year1 = Year2 = 0;
            // Department is the default mode, and it is also the fallback MsgDecode keeps when the
            // stored name does not parse.
            TotalBy = PositionComparisonReportTotalingMode.Department;
            PageSettings.Landscape = true;
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }

        /// <summary>
        /// Encode to a message map
        /// </summary>
        public override MsgData MsgEncode()
        {
            var val = new MsgDataMap();
            val.PutItem("base", base.MsgEncode());
            val.PutItem("FamilyArray", Families.MsgEncode());
            val.PutItem("DepartmentArray", Departments.MsgEncode());
            val.PutValue("IncludeFunctionSubject", IncludeFunctionSubject);
            val.PutValue("SubtotalJobClassification", SubtotalJobClassification);
            val.PutValue("SubsectionFunctionSubject", SubsectionFunctionSubject);
            val.PutValue("ShowGrandTotal", ShowGrandTotal);
            val.PutValue("ShowDifferencesOnly", ShowDifferencesOnly);
            val.PutValue("ShowByAccount", ShowByAccount);
            val.PutValue("Version1", Version1);
            val.PutValue("Year1", Year1);
            val.PutValue("Version2", Version2);
            val.PutValue("Year2", Year2);
            // Written as the enum member's name, for example "Department", and parsed back by name
            // in MsgDecode.
            val.PutValue("TotalingMode", TotalBy.ToString());
            return val;
        }

        /// <summary>
        /// Decode from a message map
        /// </summary>
        /// <param name="data">Data to decode from</param>
        public override void MsgDecode(MsgData data)
        {
            // Resetting first means each absent key leaves its default, including the "(ALL)" list
            // entries.
            SetDefaults();
            if (!(data is MsgDataMap val))
            {
                throw new MsgDataTypeException(GetType().Name);
            }
            if (val.ContainsKey("base"))
            {
                base.MsgDecode(val.GetItem("Base"));
            }
            // Each list is decoded only when its key exists; otherwise it keeps the single "(ALL)"
            // entry set above.
            if (val.ContainsKey("FamilyArray"))
            {
                Families.MsgDecode(val.GetItem("FamilyArray"));
            }
            if (val.ContainsKey("DepartmentArray"))
            {
                Departments.MsgDecode(val.GetItem("DepartmentArray"));
            }
            // Each value falls back to what SetDefaults just assigned: false, an empty string or
            // 0.
            IncludeFunctionSubject = val.GetValue("IncludeFunctionSubject", IncludeFunctionSubject);
            SubtotalJobClassification = val.GetValue("SubtotalJobClassification", SubtotalJobClassification);
            SubsectionFunctionSubject = val.GetValue("SubsectionFunctionSubject", SubsectionFunctionSubject);
            ShowGrandTotal = val.GetValue("ShowGrandTotal", ShowGrandTotal);
            ShowDifferencesOnly = val.GetValue("ShowDifferencesOnly", ShowDifferencesOnly);
            ShowByAccount = val.GetValue("ShowByAccount", ShowByAccount);
            Version1 = val.GetValue("Version1", Version1);
            Year1 = val.GetValue("Year1", Year1);
            Version2 = val.GetValue("Version2", Version2);
            Year2 = val.GetValue("Year2", Year2);
            // The fallback is the default mode's name. This TryParse overload is case-sensitive,
            // so an unknown or differently cased name fails and TotalBy stays Department. A
            // numeric string parses to that underlying value even if no member has it.
            if (Enum.TryParse(val.GetValue("TotalingMode", TotalBy.ToString()), out PositionComparisonReportTotalingMode prm))
            {
                TotalBy = prm;
            }
        }
    }
}
