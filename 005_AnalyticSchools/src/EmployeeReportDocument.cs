/*
 * Holds the options for an employee report as boolean switches plus a notification string, and
 * carries them through the message encoding that report documents share. The constructor, Clear
 * and MsgDecode all reset through SetDefaults, which assigns every option and rebuilds the font
 * list with the body font, two fonts derived from it, and the column heading font. MsgEncode nests
 * the base document's encoding under "base" and writes each option under its own property name.
 * MsgDecode restores the defaults first, and then lets the base entry and each stored value
 * override them.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Adding an option means touching four places: the property, SetDefaults, MsgEncode and
    /// MsgDecode, with the same key string in the last two. A property left out of MsgEncode comes
    /// back from MsgDecode with its SetDefaults value, because every GetValue call there uses that
    /// value as its fallback.
    /// </summary>
    public class EmployeeReportDocument: SSReportDocument
    {
        // --
        // -- Properties
        public bool CurrentEmployeeOnly { get; set; } = true;
        public bool UsePositionFoundSet { get; set; } = false;
        public bool UseEmployeeFoundSet { get; set; } = false;
        public bool AssignedJobsOnly { get; set; } = false;
        public bool IncludeLocalID { get; set; } = true;
        public bool IncludeStateID { get; set; } = true;
        public bool IncludeDriversLicense { get; set; } = true;
        public bool IncludeSsn { get; set; } = true;
        public bool IncludeFingerprints { get; set; } = true;
        public bool IncludeAddress { get; set; } = true;
        public bool IncludePhones { get; set; } = true;
        public bool IncludeEmail { get; set; } = true;
        public bool IncludeBirthdate { get; set; } = true;
        public bool IncludeDemographics { get; set; } = true;
        public bool IncludeRace { get; set; } = true;
        public bool IncludeJobs { get; set; } = true;
        public bool IncludePositions { get; set; } = true;
        public bool IncludeDegrees { get; set; } = true;
        public bool IncludeCertifications { get; set; } = true;
        public bool IncludeBenefits { get; set; } = true;
        public bool IncludeUnits { get; set; } = true;
        public bool IncludeW4 { get; set; } = true;
        public bool IncludeContacts { get; set; } = true;
        public bool IncludeCredentials { get; set; } = true;
        public bool IncludePosnDescription { get; set; } = true;
        public bool IncludePosnCustomFields { get; set; } = true;
        public bool IncludePosnCurrentRates { get; set; } = true;
        public bool IncludePosnBaseSalary { get; set; } = true;
        public bool IncludePosnBaseSalaryMonthly { get; set; } = true;
        public bool IncludePosnBaseSalaryHourly { get; set; } = true;
        public bool IncludePosnExtraPays { get; set; } = true;
        public bool IncludePosnExtraPayMonthly { get; set; } = true;
        public bool IncludePosnExtraPayHourly { get; set; } = true;
        public bool IncludePosnTotalSalaryMonthly { get; set; } = true;
        public bool IncludePosnTotalSalaryHourly { get; set; } = true;
        public bool IncludePosnBudgetDistributions { get; set; } = true;
        public bool IncludePosnShifts { get; set; } = true;
        /// <summary>
        /// DisplayPartialSsn and DisplayFullSsn have no initializer, so they start false, which
        /// SetDefaults also assigns. They are separate flags, and nothing in this class keeps them
        /// from both being true.
        /// </summary>
        public bool DisplayPartialSsn { get; set; }
        public bool DisplayFullSsn { get; set; }
        /// <summary>
        /// Notification starts as an empty string rather than null, and it goes through MsgEncode
        /// and MsgDecode as a string under the key "Notification".
        /// </summary>
        public string Notification { get; set; } = "";

        /// <summary>
        /// Runs SetDefaults so that a new document has the same options and four fonts as one that
        /// has just been cleared.
        /// </summary>
        public EmployeeReportDocument()
        {
            SetDefaults();
        }   // constructor


        /// <summary>
        /// base.Clear runs before SetDefaults, so the options and fonts assigned here are the final
        /// state after Clear, whatever the base reset does to Fonts.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            SetDefaults();
        }   // Clear


        /// <summary>
        /// This is the single source of default values for the constructor, Clear and MsgDecode. It
        /// assigns every option and then replaces the whole font list.
        /// </summary>
        private void SetDefaults()
        {
            CurrentEmployeeOnly = true;
            UsePositionFoundSet = false;
            UseEmployeeFoundSet = false;
            AssignedJobsOnly = false;
            IncludeLocalID = true;
            IncludeStateID = true;
            IncludeDriversLicense = true;
            IncludeSsn = true;
            IncludeFingerprints = true;
            IncludeAddress = true;
            IncludePhones = true; 
            IncludeEmail = true; 
            IncludeBirthdate = true; 
            IncludeDemographics = true; 
            IncludeRace = true; 
            IncludeJobs = true;
            IncludePositions = true;
            IncludeDegrees = true;
            IncludeCertifications = true;
            IncludeBenefits = true;
            IncludeUnits = true;
            IncludeW4 = true;
            IncludeContacts = true;
            IncludeCredentials = true;
            IncludePosnDescription = true;
            IncludePosnCustomFields = true;
            IncludePosnCurrentRates = true;
            IncludePosnBaseSalary = true;
            IncludePosnBaseSalaryHourly = true;
            IncludePosnBaseSalaryMonthly = true;
            IncludePosnExtraPays = true;
            IncludePosnExtraPayHourly = true;
            IncludePosnExtraPayMonthly = true;
            IncludePosnTotalSalaryHourly = true;
            IncludePosnTotalSalaryMonthly = true;
            IncludePosnBudgetDistributions = true;
            // IncludePosnShifts is the only Include option that defaults to false here.
            IncludePosnShifts = false;
            DisplayPartialSsn = false;
            DisplayFullSsn = false;
            Notification = "";

            // The name and title fonts are derived from the default body font. For a 10-point
            // body, nameFont is 10 + 3 = 13-point bold. titleFont is built from nameFont after
            // that increase, so it is 13 - 2 = 11-point bold and underlined.
            FontInfo? bodyFont = StandardFonts.DefaultFont;
            FontInfo nameFont = new FontInfo(bodyFont);
            nameFont.PointSize = nameFont.PointSize + 3;
            nameFont.Style = FontInfo.FontOptions.Bold;

            FontInfo titleFont = new FontInfo(nameFont);
            titleFont.PointSize = nameFont.PointSize - 2;
            titleFont.Style = FontInfo.FontOptions.Bold | FontInfo.FontOptions.Underline;

            // Fonts is cleared before the adds, so repeated calls do not accumulate entries. The
            // list ends as body, name font under ID 1, title font under ID 2, and column heading.
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(1, "Name Font", nameFont));
            Fonts.Add(new FontInfo(2, "Title Font", titleFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }   // SetDefaults


        /// <summary>
        /// Returns a map with the base document's encoding nested under "base", one boolean per
        /// option keyed by its property name, and the notification string. This is the layout
        /// MsgDecode reads back.
        /// </summary>
        public override MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutItem("base", base.MsgEncode());

            data.PutValue("CurrentEmployeeOnly", CurrentEmployeeOnly);
            data.PutValue("UsePositionFoundSet", UsePositionFoundSet);
            data.PutValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
            data.PutValue("AssignedJobsOnly", AssignedJobsOnly);
            data.PutValue("IncludeLocalID", IncludeLocalID);
            data.PutValue("IncludeStateID", IncludeStateID);
            data.PutValue("IncludeDriversLicense", IncludeDriversLicense);
            data.PutValue("IncludeSsn", IncludeSsn);
            data.PutValue("IncludeFingerprints", IncludeFingerprints);
            data.PutValue("IncludeAddress", IncludeAddress);
            data.PutValue("IncludePhones", IncludePhones);
            data.PutValue("IncludeEmail", IncludeEmail);
            data.PutValue("IncludeBirthdate", IncludeBirthdate);
            data.PutValue("IncludeDemographics", IncludeDemographics);
            data.PutValue("IncludeRace", IncludeRace);
            data.PutValue("IncludeJobs", IncludeJobs);
            data.PutValue("IncludePositions", IncludePositions);
            data.PutValue("IncludeDegrees", IncludeDegrees);
            data.PutValue("IncludeCertifications", IncludeCertifications);
            data.PutValue("IncludeBenefits", IncludeBenefits);
            data.PutValue("IncludeUnits", IncludeUnits);
            data.PutValue("IncludeContacts", IncludeContacts);
            data.PutValue("IncludeCredentials", IncludeCredentials);
            data.PutValue("IncludeW4", IncludeW4);
            data.PutValue("IncludePosnDescription", IncludePosnDescription);
            data.PutValue("IncludePosnCustomFields", IncludePosnCustomFields);
            data.PutValue("IncludePosnCurrentRates", IncludePosnCurrentRates);
            data.PutValue("IncludePosnBaseSalary", IncludePosnBaseSalary);
            data.PutValue("IncludePosnBaseSalaryHourly", IncludePosnBaseSalaryHourly);
            data.PutValue("IncludePosnBaseSalaryMonthly", IncludePosnBaseSalaryMonthly);
            data.PutValue("IncludePosnExtraPays", IncludePosnExtraPays);
            data.PutValue("IncludePosnExtraPayHourly", IncludePosnExtraPayHourly);
            data.PutValue("IncludePosnExtraPayMonthly", IncludePosnExtraPayMonthly);
            data.PutValue("IncludePosnTotalSalaryHourly", IncludePosnTotalSalaryHourly);
            data.PutValue("IncludePosnTotalSalaryMonthly", IncludePosnTotalSalaryMonthly);
            data.PutValue("IncludePosnBudgetDistributions", IncludePosnBudgetDistributions);
            data.PutValue("IncludePosnShifts", IncludePosnShifts);
            data.PutValue("DisplayPartialSsn", DisplayPartialSsn);
            data.PutValue("DisplayFullSsn", DisplayFullSsn);
            data.PutValue("Notification", Notification);
            return data;
        }   // MsgEncode


        /// <summary>
        /// SetDefaults runs first, so a key missing from the map yields the default rather than
        /// whatever this instance held before. Each GetValue below passes that freshly reset value
        /// as its fallback.
        /// </summary>
        public override void MsgDecode(MsgData data)
        {
            SetDefaults();
            // Only a MsgDataMap is accepted; any other MsgData kind throws MsgDataTypeException
            // carrying this type's name.
            MsgDataMap? map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(this.GetType().Name);

            // The base entry is decoded only when a "base" key exists. It runs after SetDefaults,
            // so whatever the base restores, fonts included, replaces what SetDefaults just built.
            if (map.ContainsKey("base"))
                base.MsgDecode(map.GetItem("Base"));

            // Each option is read under its property name and keeps its default when its key is
            // absent, so a map carrying only some options still decodes.
            CurrentEmployeeOnly = map.GetValue("CurrentEmployeeOnly", CurrentEmployeeOnly);
            UsePositionFoundSet = map.GetValue("UsePositionFoundSet", UsePositionFoundSet);
            UseEmployeeFoundSet = map.GetValue("UseEmployeeFoundSet", UseEmployeeFoundSet);
            AssignedJobsOnly = map.GetValue("AssignedJobsOnly", AssignedJobsOnly);
            IncludeLocalID = map.GetValue("IncludeLocalID", IncludeLocalID);
            IncludeStateID = map.GetValue("IncludeStateID", IncludeStateID);
            IncludeDriversLicense = map.GetValue("IncludeDriversLicense", IncludeDriversLicense);
            IncludeSsn = map.GetValue("IncludeSsn", IncludeSsn);
            IncludeFingerprints = map.GetValue("IncludeFingerprints", IncludeFingerprints);
            IncludeAddress = map.GetValue("IncludeAddress", IncludeAddress);
            IncludePhones = map.GetValue("IncludePhones", IncludePhones);
            IncludeEmail = map.GetValue("IncludeEmail", IncludeEmail);
            IncludeBirthdate = map.GetValue("IncludeBirthdate", IncludeBirthdate);
            IncludeDemographics = map.GetValue("IncludeDemographics", IncludeDemographics);
            IncludeRace = map.GetValue("IncludeRace", IncludeRace);
            IncludeJobs = map.GetValue("IncludeJobs", IncludeJobs);
            IncludePositions = map.GetValue("IncludePositions", IncludePositions);
            IncludeDegrees = map.GetValue("IncludeDegrees", IncludeDegrees);
            IncludeCertifications = map.GetValue("IncludeCertifications", IncludeCertifications);
            IncludeBenefits = map.GetValue("IncludeBenefits", IncludeBenefits);
            IncludeUnits = map.GetValue("IncludeUnits", IncludeUnits);
            IncludeContacts = map.GetValue("IncludeContacts", IncludeContacts);
            IncludeCredentials = map.GetValue("IncludeCredentials", IncludeCredentials);
            IncludeW4 = map.GetValue("IncludeW4", IncludeW4);
            IncludePosnDescription = map.GetValue("IncludePosnDescription", IncludePosnDescription);
            IncludePosnCustomFields = map.GetValue("IncludePosnCustomFields", IncludePosnCustomFields);
            IncludePosnCurrentRates = map.GetValue("IncludePosnCurrentRates", IncludePosnCurrentRates);
            IncludePosnBaseSalary = map.GetValue("IncludePosnBaseSalary", IncludePosnBaseSalary);
            IncludePosnBaseSalaryHourly = map.GetValue("IncludePosnBaseSalaryHourly", IncludePosnBaseSalaryHourly);
            IncludePosnBaseSalaryMonthly = map.GetValue("IncludePosnBaseSalaryMonthly", IncludePosnBaseSalaryMonthly);
            IncludePosnExtraPays = map.GetValue("IncludePosnExtraPays", IncludePosnExtraPays);
            IncludePosnExtraPayHourly = map.GetValue("IncludePosnExtraPayHourly", IncludePosnExtraPayHourly);
            IncludePosnExtraPayMonthly = map.GetValue("IncludePosnExtraPayMonthly", IncludePosnExtraPayMonthly);
            IncludePosnTotalSalaryHourly = map.GetValue("IncludePosnTotalSalaryHourly", IncludePosnTotalSalaryHourly);
            IncludePosnTotalSalaryMonthly = map.GetValue("IncludePosnTotalSalaryMonthly", IncludePosnTotalSalaryMonthly);
            IncludePosnBudgetDistributions = map.GetValue("IncludePosnBudgetDistributions", IncludePosnBudgetDistributions);
            IncludePosnShifts = map.GetValue("IncludePosnShifts", IncludePosnShifts);
            DisplayPartialSsn = map.GetValue("DisplayPartialSsn", DisplayPartialSsn);
            DisplayFullSsn = map.GetValue("DisplayFullSsn", DisplayFullSsn);
            Notification = map.GetValue("Notification", Notification);
        }   // MsgDecode
    }   // class EmployeeReportDocument
}   // namespace Analytic.Schools
