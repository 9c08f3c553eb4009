/*
 * Describes where a report column gets its figures: from a ledger table over a date range, from a
 * formula over other columns, or from a version archive or warehouse. A date range can name a
 * bracketed alias in place of either end date. When an alias is set, the concrete date holds the
 * supplied default and string output shows the alias. FinancialDataSource keeps the fields for all
 * three kinds together; Type decides which of them ToString and IsValid read. MsgEncode and
 * MsgDecode round-trip it through MsgDataMap, and decoding first resets to defaults, maps enum
 * names by their first letter and turns the old version token into the current one.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Date range whose start and end can each be a bracketed alias instead of a concrete date; a
    /// non-empty alias takes priority over the stored date when the range is turned into text.
    /// </summary>
    public class FinancialAliasedDateRange : DateRange
    {
        /// <summary>
        /// Alias name stored without brackets; empty means the concrete StartDate is the one in
        /// effect.
        /// </summary>
        public string StartDateAlias { get; set; } = "";
        public string EndDateAlias { get; set; } = "";

        public FinancialAliasedDateRange()
        {
        }

        /// <summary>
        /// Copies the two aliases; inherited fields are left to the DateRange constructor that
        /// takes o.
        /// </summary>
        public FinancialAliasedDateRange(FinancialAliasedDateRange o)
            : base(o)
        {
            StartDateAlias = o.StartDateAlias;
            EndDateAlias = o.EndDateAlias;
        }

        /// <summary>
        /// Start Date as string
        /// </summary>
        /// <returns></returns>
        public string StartDateString()
        {
            // A non-empty alias wins over StartDate, so alias "FYStart" yields "[FYStart]"
            // whatever date is stored.
            if (StartDateAlias.Length > 0)
            {
                return "[" + StartDateAlias + "]";
            }
            return DateUtilities.GetDateString(StartDate);
        }

        /// <summary>
        /// Start Date as string returning defaultDate if not valid date instead of min date
        /// </summary>
        /// <returns></returns>
        public string StartDateString(DateTime defaultDate)
        {
            if (StartDateAlias.Length > 0)
            {
                return "[" + StartDateAlias + "]";
            }
            return DateUtilities.GetDateString(StartDate, defaultDate);
        }

        /// <summary>
        /// End Date as string
        /// </summary>
        /// <returns></returns>
        public string EndDateString()
        {
            if (EndDateAlias.Length > 0)
            {
                return "[" + EndDateAlias + "]";
            }
            return DateUtilities.GetDateString(EndDate);
        }

        /// <summary>
        /// End Date as string returning defaultDate if not valid date instead of min date
        /// </summary>
        /// <returns></returns>
        public string EndDateString(DateTime defaultDate)
        {
            if (EndDateAlias.Length > 0)
            {
                return "[" + EndDateAlias + "]";
            }
            return DateUtilities.GetDateString(EndDate, defaultDate);
        }

        /// <summary>
        /// Parse start date text into StartDate
        /// </summary>
        /// <param name="dateStringText"></param>
        public void SetAliasedStartDate(string dateStringText)
        {
            // Uses StandardValues.DefaultDate as the fallback for empty, aliased or unparsable
            // text.
            SetAliasedStartDate(dateStringText, StandardValues.DefaultDate);
        }

        /// <summary>
        /// Parse start date text into StartDate
        /// </summary>
        /// <param name="dateStringText"></param>
        public void SetAliasedStartDate(string dateStringText, DateTime defaultDate)
        {
            // Three cases: empty text clears the alias, text wrapped in square brackets becomes an
            // alias, and anything else is parsed as a date. Length is read first, so the text must
            // not be null.
            if (dateStringText.Length == 0)
            {
                StartDateAlias = "";
                StartDate = defaultDate;
            }
            // check for text enclosed in brackets for alias
            else if (dateStringText[0] == '[' && dateStringText[dateStringText.Length - 1] == ']')
            {
                // use date alias
                StartDateAlias = dateStringText.Substring(1, dateStringText.Length - 2);
                // The date is reset so no earlier concrete date sits behind the alias. Example:
                // "[FYStart]" stores alias "FYStart"; "[]" stores an empty alias, which
                // StartDateString then treats as no alias and formats the default date.
                StartDate = defaultDate;
            }
            else
            {
                // Parsing uses DefaultCulture.Value with no styles, and a failed parse falls back
                // to defaultDate without throwing, so bad text becomes the default with no error.
                StartDateAlias = "";
                DateTime dt;
                if (DateTime.TryParse(dateStringText, DefaultCulture.Value, System.Globalization.DateTimeStyles.None, out dt))
                {
                    StartDate = dt;
                }
                else
                {
                    StartDate = defaultDate;
                }
            }
        }

        /// <summary>
        /// Parse end date text into EndDate
        /// </summary>
        /// <param name="dateStringText"></param>
        public void SetAliasedEndDate(string dateStringText)
        {
            // Mirrors SetAliasedStartDate for the end of the range, with the same DefaultDate
            // fallback.
            SetAliasedEndDate(dateStringText, StandardValues.DefaultDate);
        }

        /// <summary>
        /// Parse end date text into EndDate
        /// </summary>
        /// <param name="dateStringText"></param>
        public void SetAliasedEndDate(string dateStringText, DateTime defaultDate)
        {
            // Same three cases as SetAliasedStartDate: empty, bracketed alias, or parsed date with
            // a defaultDate fallback.
            if (dateStringText.Length == 0)
            {
                EndDateAlias = "";
                EndDate = defaultDate;
            }
            // check for text enclosed in brackets for alias
            else if (dateStringText[0] == '[' && dateStringText[dateStringText.Length - 1] == ']')
            {
                // use date alias
                EndDateAlias = dateStringText.Substring(1, dateStringText.Length - 2);
                EndDate = defaultDate;
            }
            else
            {
                EndDateAlias = "";
                DateTime dt;
                if (DateTime.TryParse(dateStringText, DefaultCulture.Value, System.Globalization.DateTimeStyles.None, out dt))
                {
                    EndDate = dt;
                }
                else
                {
                    EndDate = defaultDate;
                }
            }
        }

        /// <summary>
        /// Adds the two aliases to the base encoding; if the base result is not a MsgDataMap, an
        /// empty map is returned and the aliases are not written.
        /// </summary>
        public override MsgData MsgEncode()
        {
            MsgDataMap map = base.MsgEncode() as MsgDataMap;
            if (map == null)
            {
                return new MsgDataMap();
            }
            map.PutValue("StartDateAlias", StartDateAlias);
            map.PutValue("EndDateAlias", EndDateAlias);
            return map;
        }

        /// <summary>
        /// Aliases are read before the base decodes the same map, and a non-map payload is rejected
        /// with MsgDataTypeException naming the runtime type.
        /// </summary>
        public override void MsgDecode(MsgData data)
        {
            Clear();
            var map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }
            // When a key is absent, GetValue returns the current alias, so the field keeps the
            // value it already had.
            StartDateAlias = map.GetValue("StartDateAlias", StartDateAlias);
            EndDateAlias = map.GetValue("EndDateAlias", EndDateAlias);

            base.MsgDecode(data);
        }
    }

    // ==========================================================================

    public class FinancialDataSource : ReportColumn, IMsgEncodable
    {
        // common columns
        public string ID { get; set; } = "";
        /// <summary>
        /// Picks which group of properties below is meaningful and which branch ToString and
        /// IsValid take; MsgDecode can also set None.
        /// </summary>
        public FinancialDataSourceType Type { get; set; } = FinancialDataSourceType.Table;

        // ledger columns
        public string Year { get; set; } = "";
        public string Version { get; set; } = "";
        public string Subsystem { get; set; } = "";
        public string TransactionType { get; set; } = "";
        /// <summary>
        /// Ledger used by Table sources; None counts as unset in IsValid.
        /// </summary>
        public FinancialDataSourceTableType Table { get; set; }
        /// <summary>
        /// SetDefaults replaces this with a new instance, so other references to the old range do
        /// not see the reset.
        /// </summary>
        public FinancialAliasedDateRange DateRange { get; set; } = new FinancialAliasedDateRange();

        // computed columns
        public bool IsRatio { get; set; }
        /// <summary>
        /// Parallel lists: SumOperators[i] is the operator for SumFields[i]. ToString indexes both
        /// with the same i, so SumOperators needs at least as many entries as SumFields.
        /// </summary>
        public List<string> SumFields { get; set; } = new List<string>();
        public List<string> SumOperators { get; set; } = new List<string>();
        public string RatioNumerator { get; set; } = "";
        public string RatioDenominator { get; set; } = "";
        public bool ShowAsPercentage { get; set; }

        // Version Archives and Warehouse
        public bool UseVersionArchives { get; set; }
        /// <summary>
        /// True for any version text containing "[" except the literal "[This Model]". "[Base]" is
        /// a variable; "[This Model]" and "Plan A" are not. A closing bracket is not checked.
        /// </summary>
        public bool IsVersionVariable { get { return Version != ThisVersionText && Version.Contains("["); } }
        /// <summary>
        /// Archive key; IsValid requires it for Archive sources.
        /// </summary>
        public string Key { get; set; } = "";

        /// <summary>
        /// Default constructor
        /// </summary>
        public FinancialDataSource()
        {
            // Goes through Clear so a new instance starts in the same state as a reset one.
            Clear();
        }

        /// <summary>
        /// Reset the FinancialDataSource
        /// </summary>
        public override void Clear()
        {
            // Base ReportColumn state is reset before this class's own defaults are applied.
            base.Clear();
            SetDefaults();
        }

        // ======================================================================

        public const string ThisVersionText = "[This Model]";
        /// <summary>
        /// Older spelling of ThisVersionText; MsgDecode rewrites it to the current text.
        /// </summary>
        public const string ThisVersionTextOld = "[This Version]";
        public const string ThisYearText = "[This Year]";
        public const string NextYearText = "[Next Year]";
        public const string NextYear1Text = "[Next Year + 1]";
        public const string NextYear2Text = "[Next Year + 2]";
        public const string NextYear3Text = "[Next Year + 3]";
        public const string PreviousYearText = "[Previous Year]";
        public const string PreviousYear1Text = "[Previous Year - 1]";
        public const string PreviousYear2Text = "[Previous Year - 2]";
        public const string PreviousYear3Text = "[Previous Year - 3]";

        /// <summary>
        /// Converts table to string for display
        /// </summary>
        /// <param name="tableType"></param>
        /// <returns></returns>
        public static string GetTableDisplayString(FinancialDataSourceTableType tableType)
        {
            // Any value outside the four ledgers, including None, maps to an empty string.
            switch (tableType)
            {
                case FinancialDataSourceTableType.Actual: return "Actual";
                case FinancialDataSourceTableType.Budget: return "Budget";
                case FinancialDataSourceTableType.Encumbrance: return "Encumbrance";
                case FinancialDataSourceTableType.Fte: return "FTE";
                default: return "";
            }
        }

        /// <summary>
        /// Text representing this data source
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            switch (Type)
            {
                case FinancialDataSourceType.Table:
                    // Table text is "year, version, ledger", for example Year, "[This Model]",
                    // "Budget", and a date span follows only when DateOption is Range.
                    string text = string.Format("{0}, {1}, {2}", Year, Version, GetTableDisplayString(Table));
                    string startDate = DateRange.StartDateString();
                    string endDate = DateRange.EndDateString(StandardValues.DefaultMaxDate);
                    if (DateRange.DateOption == DateRangeOption.Range)
                    {
                        // The span depends on which strings are empty: both empty adds nothing,
                        // only an end gives "(up to end)", only a start gives "(from start)", and
                        // both give "(start - end)".
                        if (startDate.Length != 0 || endDate.Length != 0)
                        {
                            if (startDate.Length == 0)
                            {
                                text += string.Format(" (up to {0})", endDate);
                            }
                            else if (endDate.Length == 0)
                            {
                                text += string.Format(" (from {0})", startDate);
                            }
                            else
                            {
                                text += string.Format(" ({0} - {1})", startDate, endDate);
                            }
                        }
                    }
                    return text;

                case FinancialDataSourceType.Computed:
                    if (IsRatio)
                    {
                        // A missing column shows as "???" so an incomplete ratio still renders;
                        // numerator "3" with no denominator gives "[COL 3] / ???".
                        string ratioNumerator = RatioNumerator == "" ? "???" : "[COL " + RatioNumerator + "]";
                        string ratioDenominator = RatioDenominator == "" ? "???" : "[COL " + RatioDenominator + "]";
                        return ratioNumerator + " / " + ratioDenominator;
                    }
                    else
                    {
                        string expression = "";
                        // Terms are joined by spaces, and the first operator is printed only when
                        // it is "-". Fields 1,2 with operators "+","-" give "[COL 1] - [COL 2]",
                        // and "-","+" give "- [COL 1] + [COL 2]". Empty SumFields yields an empty
                        // string.
                        for (int i = 0; i < SumFields.Count; i++)
                        {
                            if (i != 0)
                                expression += " ";

                            if (i != 0 || SumOperators[i] == "-")
                                expression += SumOperators[i] + " ";

                            expression += "[COL " + SumFields[i] + "]";
                        }
                        return expression;
                    }

                case FinancialDataSourceType.Archive:
                    // Version is shown only for version archives; warehouse text carries just the
                    // year and key.
                    if (UseVersionArchives)
                    {
                        return string.Format("Version Archive: {0}, {1}, {2}", Version, Year, Key);
                    }
                    else
                    {
                        return string.Format("Warehouse: {0}, {1}", Year, Key);
                    }

                default:
                    return "";
            }
        }

        /// <summary>
        /// Tells whether the model is valid
        /// </summary>
        /// <returns></returns>
        public bool IsValid(out string errorMessage)
        {
            // Checks stop at the first missing field, so errorMessage holds a single problem. A
            // Type with no case here, such as None, passes.
            errorMessage = "";

            switch (Type)
            {
                case FinancialDataSourceType.Table:
                    if (Version.Length == 0)
                    {
                        errorMessage = "A Model must be selected.";
                        return false;
                    }
                    if (Year.Length == 0)
                    {
                        errorMessage = "A fiscal year must be selected.";
                        return false;
                    }
                    if (Table == FinancialDataSourceTableType.None)
                    {
                        errorMessage = "A ledger must be selected.";
                        return false;
                    }
                    break;

                case FinancialDataSourceType.Archive:
                    // A model is required only when UseVersionArchives is set; warehouse sources
                    // need just the year and key.
                    if (UseVersionArchives && Version.Length == 0)
                    {
                        errorMessage = "A Model must be selected.";
                        return false;
                    }
                    if (Year.Length == 0)
                    {
                        errorMessage = "A fiscal year must be selected.";
                        return false;
                    }
                    if (Key.Length == 0)
                    {
                        errorMessage = "An archive key must be selected.";
                        return false;
                    }
                    break;

                case FinancialDataSourceType.Computed:
                    // Sum formulas need at least one field; ratios need both a numerator and a
                    // denominator column.
                    if (!IsRatio)
                    {
                        if (SumFields.Count == 0)
                        {
                            errorMessage = "No formula was entered. Select an operator and a field, and press the \"Add\" button to add fields to the formula.";
                            return false;
                        }
                    }
                    else
                    {
                        if (RatioNumerator == "")
                        {
                            errorMessage = "A numerator field must be selected.";
                            return false;
                        }
                        if (RatioDenominator == "")
                        {
                            errorMessage = "A denominator field must be selected.";
                            return false;
                        }
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Set defaults
        /// </summary>
        void SetDefaults()
        {
            // Resets only this class's fields, not base ReportColumn state. That is why Clear
            // calls base.Clear first, while MsgDecode can call this directly and leave base data
            // to the "Base" entry.
            ID = "";
            Type = FinancialDataSourceType.Table;
            Year = "";
            Version = "";
            Subsystem = "";
            TransactionType = "";
            Table = FinancialDataSourceTableType.None;
            // A fresh range from DefaultDate to DefaultMaxDate with no aliases, so a new source is
            // unbounded in both directions.
            DateRange = new FinancialAliasedDateRange()
            {
                StartDate = StandardValues.DefaultDate,
                EndDate = StandardValues.DefaultMaxDate
            };

            IsRatio = false;
            // The sum lists are cleared in place rather than replaced, so they keep their identity
            // for MsgDecode to fill.
            SumFields.Clear();
            SumOperators.Clear();
            RatioNumerator = "";
            RatioDenominator = "";
            ShowAsPercentage = false;
            UseVersionArchives = false;
            Key = "";
        }

        /// <summary>
        /// Encode into MsgData for transmission
        /// </summary>
        /// <returns></returns>
        public override MsgData MsgEncode()
        {
            // Base data is nested under "Base" rather than merged. Enums are written by name
            // through ToString, and MsgDecode reads them back by their first letter.
            MsgDataMap map = new MsgDataMap();

            map.PutItem("Base", base.MsgEncode());
            map.PutValue("ID", ID);
            map.PutValue("Type", Type.ToString());
            map.PutValue("Subsystem", Subsystem);
            map.PutValue("TransactionType", TransactionType);
            map.PutValue("Year", Year);
            map.PutValue("Version", Version);
            map.PutValue("TableType", Table.ToString());
            map.EncodeObject("DateRange", DateRange);
            map.PutValue("IsRatio", IsRatio);
            map.PutItem("SumFields", SumFields.MsgEncode());
            map.PutItem("SumOperators", SumOperators.MsgEncode());
            map.PutValue("RatioNumerator", RatioNumerator);
            map.PutValue("RatioDenominator", RatioDenominator);
            map.PutValue("ShowAsPercentage", ShowAsPercentage);
            map.PutValue("UseVersionArchives", UseVersionArchives);
            map.PutValue("Key", Key);

            return map;
        }

        /// <summary>
        /// Decode data message
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override void MsgDecode(MsgData data)
        {
            // Only this class's fields are reset first. Base state is decoded only when a "Base"
            // entry exists; otherwise it is left as it was.
            SetDefaults();
            var map = data as MsgDataMap;
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }
            if (map.ContainsKey("Base"))
            {
                base.MsgDecode(map.GetItem("Base"));
            }
            ID = map.GetValue("ID", ID);

            // Matched on the lower-cased first letter, so "Table", "table" or "T" all give Table;
            // empty or unrecognised text gives None.
            string strRefType = map.GetValue("Type", "");
            if (strRefType.Length == 0)
            {
                Type = FinancialDataSourceType.None;
            }
            else
            {
                Type = strRefType.ToLower()[0] switch
                {
                    'a' => FinancialDataSourceType.Archive,
                    'c' => FinancialDataSourceType.Computed,
                    't' => FinancialDataSourceType.Table,
                    _ => FinancialDataSourceType.None,
                };
            }
            Subsystem = map.GetValue("Subsystem", Subsystem);
            TransactionType = map.GetValue("TransactionType", TransactionType);
            Year = map.GetValue("Year", Year);
            Version = map.GetValue("Version", Version);
            // Data with the older "[This Version]" token is rewritten to "[This Model]", so
            // IsVersionVariable treats both alike.
            if (Version == ThisVersionTextOld)
            {
                Version = ThisVersionText;
            }
            // Decodes into the existing DateRange instance, which SetDefaults has just created.
            map.DecodeObject("DateRange", DateRange);

            string strTableType = map.GetValue("TableType", "");
            if (strTableType.Length == 0)
            {
                Table = FinancialDataSourceTableType.None;
            }
            else
            {
                // Same first-letter rule: b, a, e and f select the ledgers, and "None" itself
                // starts with n, so it also lands on None.
                Table = strTableType.ToLower()[0] switch
                {
                    'b' => FinancialDataSourceTableType.Budget,
                    'a' => FinancialDataSourceTableType.Actual,
                    'e' => FinancialDataSourceTableType.Encumbrance,
                    'f' => FinancialDataSourceTableType.Fte,
                    _ => FinancialDataSourceTableType.None,
                };
            }

            IsRatio = map.GetValue("IsRatio", IsRatio);
            // The lists decode into the instances SetDefaults has just cleared.
            SumFields.MsgDecode(map.GetItem("SumFields"));
            SumOperators.MsgDecode(map.GetItem("SumOperators"));
            RatioNumerator = map.GetValue("RatioNumerator", RatioNumerator);
            RatioDenominator = map.GetValue("RatioDenominator", RatioDenominator);
            ShowAsPercentage = map.GetValue("ShowAsPercentage", ShowAsPercentage);

            UseVersionArchives = map.GetValue("UseVersionArchives", UseVersionArchives);
            Key = map.GetValue("Key", Key);
        }

        /// <summary>
        /// Tells whether the version is valid after alias substitution
        /// </summary>
        /// <param name="variables"></param>
        /// <returns></returns>
        public bool ValidateVersion(FinancialAliasCollection variables)
        {
            // Strips the first and last characters and looks the name up; an empty result marks
            // the version invalid. "[Base]" looks up "Base". Versions that are not variables,
            // including "[This Model]", pass.
            if (IsVersionVariable)
            {
                string versionName = Version.Substring(1, Version.Length - 2);
                string version = variables.Lookup(versionName);
                if (version == "")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Tells whether the version is valid after alias substitution
        /// </summary>
        /// <param name="variables"></param>
        /// <returns></returns>
        public static bool ValidateVersion(FinancialAliasCollection variables, string versionText)
        {
            // Same rule for arbitrary text: "[This Model]" passes, text containing "[" loses its
            // first and last characters before lookup, and anything else passes. "[This Version]"
            // is not special-cased here, so it is looked up as the name "This Version".
            if (versionText == ThisVersionText)
            {
                return true;
            }
            else if (versionText.Contains("["))
            {
                string versionName = versionText.Substring(1, versionText.Length - 2);
                string version = variables.Lookup(versionName);
                if (version == "")
                {
                    return false;
                }
            }
            return true;
        }
    }
}
