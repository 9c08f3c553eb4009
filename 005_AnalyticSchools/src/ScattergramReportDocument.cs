/*
 * Holds the settings for a scattergram salary report: found-set flags, a salary table name, report
 * type, decimal places, vacancy inclusion, salary type and an as-of date. Its font list holds only
 * the Body font. The two enum settings are stored as their names rather than as numbers. On
 * decode, Type is matched by its first two letters in any case, while SalaryType must parse as an
 * exact member name.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ScattergramReportDocument : SSReportDocument
    {
        private bool _usePositionFoundSet;
        private bool _useEmployeeFoundSet;
        private string _salaryTableName = "";

        private ScattergramReportType _type;
        private int _decimalPlaces;
        private bool _includeVacancies;
        private ScattergramSalaryType _salaryType;
        private DateTime _asOfDate;

        public ScattergramReportDocument()
        {
            SetDefaults();
        }

        public bool UsePositionFoundSet
        {
            get { return _usePositionFoundSet; }
            set { _usePositionFoundSet = value; }
        }

        public bool UseEmployeeFoundSet
        {
            get { return _useEmployeeFoundSet; }
            set { _useEmployeeFoundSet = value; }
        }

        public string SalaryTableName
        {
            get { return _salaryTableName; }
            set { _salaryTableName = value; }
        }

        public ScattergramReportType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int DecimalPlaces
        {
            get { return _decimalPlaces; }
            set { _decimalPlaces = value; }
        }

        public bool IncludeVacancies
        {
            get { return _includeVacancies; }
            set { _includeVacancies = value; }
        }

        public ScattergramSalaryType SalaryType
        {
            get { return _salaryType; }
            set { _salaryType = value; }
        }

        public DateTime AsOfDate
        {
            get { return _asOfDate; }
            set { _asOfDate = value; }
        }

        public override void Clear()
        {
            base.Clear();

            SetDefaults();
        }

        /// <summary>
        /// Defaults are two decimal places, vacancies included, BaseSalary for both type settings
        /// and StandardValues.DefaultDate as the date. The font list is cut to Body only, which
        /// replaces the two fonts the base class sets up.
        /// </summary>
        private void SetDefaults()
        {
            _usePositionFoundSet = false;
            _useEmployeeFoundSet = false;
            _salaryTableName = "TEST";
            _type = ScattergramReportType.BaseSalary;
            _decimalPlaces = 2;
            _includeVacancies = true;
            _salaryType = ScattergramSalaryType.BaseSalary;
            _asOfDate = StandardValues.DefaultDate;
            
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
        }

        public override MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutItem("base", base.MsgEncode());

            map.PutValue("UsePositionFoundSet", _usePositionFoundSet);
            map.PutValue("UseEmployeeFoundSet", _useEmployeeFoundSet);
            map.PutValue("SalaryTableName", _salaryTableName);
            // Writes the enum name, for example "StepMoves", which MsgDecode maps back by its
            // prefix.
            map.PutValue("Type", _type.ToString());
            map.PutValue("DecimalPlaces", _decimalPlaces);
            map.PutValue("IncludeVacancies", _includeVacancies);
            map.PutValue("SalaryType", _salaryType.ToString());
            map.PutValue("AsOfDate", _asOfDate);

            return map;
        }

        public override void MsgDecode(MsgData data)
        {
            SetDefaults();

            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);

            if (map.ContainsKey("base"))
            {
                base.MsgDecode(map.GetItem("Base"));
            }

            map.GetValue("UsePositionFoundSet", ref _usePositionFoundSet);
            map.GetValue("UseEmployeeFoundSet", ref _useEmployeeFoundSet);
            map.GetValue("SalaryTableName", ref _salaryTableName);
            map.GetValue("DecimalPlaces", ref _decimalPlaces);
            map.GetValue("IncludeVacancies", ref _includeVacancies);
            map.GetValue("AsOfDate", ref _asOfDate);

            // The string starts empty, so if GetValue leaves it unchanged the length check falls
            // to BaseSalary. Otherwise the first two letters, lowercased, choose the type:
            // "StepMoves" gives "st", which is StepMoves, and "SalaryTable" gives "sa", which is
            // SalaryTable. Any prefix not listed falls back to BaseSalary.
            string rpttype = "";
            map.GetValue("Type", ref rpttype);
            if (rpttype.Length < 2)
                _type = ScattergramReportType.BaseSalary;
            else
            {
                _type = rpttype.ToLower().Substring(0, 2) switch
                {
                    "ba" => ScattergramReportType.BaseSalary,
                    "ft" => ScattergramReportType.Fte,
                    "sa" => ScattergramReportType.SalaryTable,
                    "st" => ScattergramReportType.StepMoves,
                    "co" => ScattergramReportType.ColumnMoves,
                    _ => ScattergramReportType.BaseSalary,
                };
            }

            // Seeded with a valid name in case GetValue leaves it unchanged. The string read here
            // goes to Enum.Parse, which is case-sensitive in this overload and throws
            // ArgumentException for a name that matches no ScattergramSalaryType member.
            rpttype = "BaseSalary";
            map.GetValue("SalaryType", ref rpttype);
            _salaryType = (ScattergramSalaryType)Enum.Parse(typeof(ScattergramSalaryType), rpttype);
        }

    }
}
