using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// The employee object
    /// </summary>
    [DebuggerDisplay("{ID} - {LastName}, {FirstName}")]
    public class Employee : Person, IMsgEncodable
    {
        #region Public Data

        /// <summary>
        /// The employee ID.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The hire date.
        /// </summary>
        public DateTime HireDate { get; set; }

        /// <summary>
        /// Indicates if the employee is a manager
        /// </summary>
        public bool IsManager { get; set; }

        /// <summary>
        /// The original hire date.
        /// </summary>
        public DateTime OriginalHireDate { get; set; }

        /// <summary>
        /// The termination status
        /// </summary>
        public string TerminationStatus { get; set; } = "";

        /// <summary>
        /// The date of termination.
        /// </summary>
        public DateTime TerminationDate { get; set; }

        /// <summary>
        /// The date of retirement.
        /// </summary>
        /// <remarks>
        /// This would hide their jobs from the main list so that their positions are opened
        /// It would show them in the inactive employees list still
        /// </remarks>
        public DateTime RetirementDate { get; set; }

        /// <summary>
        /// The employee type.
        /// </summary>
        /// <remarks>This is the record type in Database Studio.</remarks>
        public string Type { get; set; } = "";

        /// <summary>
        /// The job group.
        /// </summary>
        public string JobGroup { get; set; } = "";

        /// <summary>
        /// The employee class. 
        /// </summary>
        public string Class { get; set; } = "";

        /// <summary>
        /// The bargaining group.
        /// </summary>
        public string BargainingGroup { get; set; } = "";

        /// <summary>
        /// The employee department.
        /// </summary>
        public string Department { get; set; } = "";

        /// <summary>
        /// The primary department.
        /// </summary>
        public string PrimaryDepartment { get; set; } = "";

        /// <summary>
        /// The employee state.
        /// </summary>
        public EmployeeState State { get; set; }

        /// <summary>
        /// The primary job status.
        /// </summary>
        public string PrimaryJobStatus { get; set; } = "";

        /// <summary>
        /// Custom field 1
        /// </summary>
        public string CustomField1 { get; set; } = "";

        /// <summary>
        /// Custom field 2
        /// </summary>
        public string CustomField2 { get; set; } = "";

        /// <summary>
        /// Custom field 3
        /// </summary>
        public string CustomField3 { get; set; } = "";

        /// <summary>
        /// Custom field 4
        /// </summary>
        public string CustomField4 { get; set; } = "";

        /// <summary>
        /// The employee evaluation plan
        /// </summary>
        public string EvaluationPlan { get; set; } = "";

        /// <summary>
        /// Tuberculosis due date.
        /// </summary>
        public DateTime TBDueDate { get; set; }

        /// <summary>
        /// The employee's primary manager
        /// </summary>
        public int DefaultManagerID { get; set; }

        #region Identification Info

        /// <summary>
        /// The employee's state ID
        /// </summary>
        public string StateID { get; set; } = "";

        /// <summary>
        /// The employee's local ID
        /// </summary>
        public string LocalID { get; set; } = "";

        /// <summary>
        /// Legal last name.
        /// </summary>
        public string LegalLastName { get; set; } = "";

        /// <summary>
        /// Legal first name.
        /// </summary>
        public string LegalFirstName { get; set; } = "";

        /// <summary>
        /// Legal middle name.
        /// </summary>
        public string LegalMiddleName { get; set; } = "";

        /// <summary>
        /// Alternate last name.
        /// </summary>
        public string AltLastName { get; set; } = "";

        /// <summary>
        /// Alternate first name.
        /// </summary>
        public string AltFirstName { get; set; } = "";

        /// <summary>
        /// Alternate middle name.
        /// </summary>
        public string AltMiddleName { get; set; } = "";

        /// <summary>
        /// The user's drivers license number.
        /// </summary>
        public string DriversLicense { get; set; } = "";

        /// <summary>
        /// The date the license expires.
        /// </summary>
        public DateTime DriversLicenseExpireDate { get; set; }

        /// <summary>
        /// Timestamp for the identification module.
        /// </summary>
        public DateTime IdentificationTimestamp { get; set; }

        /// <summary>
        /// The login id for the big ID module.
        /// </summary>
        public string IdentificationUserID { get; set; } = "";

        /// <summary>
        /// The employee fingerprint date.
        /// </summary>
        /// <remarks>Right now we are not syncing this with a sub module.</remarks>
        public DateTime FingerPrintDate { get; set; }

        /// <summary>
        /// The fingerprint ID.
        /// </summary>
        public string FingerPrintID { get; set; } = "";

        /// <summary>
        /// The Departement of Justice fingerprint date.
        /// </summary>
        /// <remarks>Right now we are not syncing this with a sub module.</remarks>
        public DateTime FingerPrintDOJDate { get; set; }

        /// <summary>
        /// The FBI fingerprint date.
        /// </summary>
        /// <remarks>Right now we are not syncing this with a sub module.</remarks>
        public DateTime FingerPrintFBIDate { get; set; }

        /// <summary>
        /// The date a drug test was last taken.
        /// </summary>
        /// <remarks>Right now we are not syncing this with a sub module.</remarks>
        public DateTime DrugTestDate { get; set; }

        /// <summary>
        /// The result of the drug test.
        /// </summary>
        /// <remarks>Right now we are not syncing this with a sub module.</remarks>
        public string DrugTestResult { get; set; } = "";

        /// <summary>
        /// Custom ID field 1
        /// </summary>
        public string IDCustomField1 { get; set; } = "";

        /// <summary>
        /// Custom ID field 2
        /// </summary>
        public string IDCustomField2 { get; set; } = "";

        /// <summary>
        /// Custom ID field 3
        /// </summary>
        public string IDCustomField3 { get; set; } = "";

        /// <summary>
        /// Custom ID field 4
        /// </summary>
        public string IDCustomField4 { get; set; } = "";

        /// <summary>
        /// The employee's profile photo data
        /// </summary>
        public EmployeePhoto ProfilePhoto { get; set; } = new EmployeePhoto();

        /// <summary>
        /// The employee's badge photo data
        /// </summary>
        public EmployeePhoto BadgePhoto { get; set; } = new EmployeePhoto();

        /// <summary>
        /// The employee's photo data
        /// </summary>
        public List<PhotoData> Photos { get; set; } = new List<PhotoData>();

        #endregion

        #region Demographics Data

        /// <summary>
        /// The employee ethnicity. This is a calculated field by employee synchronization.
        /// </summary>
        /// <remarks>You also need to add code to addresource to get this displayed properly.</remarks>
        public string Ethnicity { get; set; } = "";

        /// <summary>
        /// The employee races. This is a calculated field by employee synchronization.
        /// There is no additional code needed to display this property in the resource builder.
        /// </summary>
        public List<string> Races { get; set; } = new List<string>();

        /// <summary>
        /// A formatted list of races.
        /// </summary>
        /// <remarks>This may need to be replaced with a generic on a cached wrapper.</remarks>
        public string RaceString => Races.ToString(", ");

        /// <summary>
        /// Employee languages. This is a calculated field by employee synchronization.
        /// </summary>
        /// <remarks>You also need to add code to addresource to get this displayed properly.</remarks>
        public string Languages { get; set; } = "";

        /// <summary>
        /// Timestamp for the demographics module.
        /// </summary>
        public DateTime DemographicsTimestamp { get; set; }

        /// <summary>
        /// The user id for the demographics module.
        /// </summary>
        public string DemographicsUserID { get; set; } = "";

        #endregion

        #region Portal Data

        /// <summary>
        /// Flag indicating that the user's work email should be the one used by the portal.
        /// </summary>
        public bool PortalUseWorkEmail { get; set; }

        /// <summary>
        /// Flag indicating that the portal should use a single sign on provider.
        /// </summary>
        public bool PortalSSOEnabled { get; set; }

        /// <summary>
        /// The employee's portal login account status
        /// </summary>
        public EmployeePortalState PortalStatus { get; set; }

        #endregion

        #region Directory Data

        /// <summary>
        /// The residential address.
        /// </summary>
        public Address ResidentialAddress => GetAddress("");

        /// <summary>
        /// The mailing address.
        /// </summary>
        public Address MailingAddress => GetAddress("Mailing");

        /// <summary>
        /// The primary phone number.
        /// </summary>
        public PhoneNumber PrimaryPhone => GetPhoneNumber("");

        /// <summary>
        /// The mobile phone number.
        /// </summary>
        public PhoneNumber MobilePhone => GetPhoneNumber("Mobile");

        /// <summary>
        /// The work phone number.
        /// </summary>
        public PhoneNumber WorkPhone => GetPhoneNumber("Work");

        /// <summary>
        /// The personal e-mail address.
        /// </summary>
        public EmailAddress PersonalEmail => GetEmailAddress("Personal");

        /// <summary>
        /// The work e-mail address.
        /// </summary>
        public EmailAddress WorkEmail => GetEmailAddress("Work");

        /// <summary>
        /// Flag indicating if the current address should be listed in the directory.
        /// </summary>
        public bool ListAddress { get; set; }

        /// <summary>
        /// Flag indicating if the current phone number should be listed in the directory.
        /// </summary>
        public bool ListPhone { get; set; }

        /// <summary>
        /// Flag indicating if the current email address should be listed in the directory.
        /// </summary>
        public bool ListEmail { get; set; }

        /// <summary>
        /// Flag controlling whether to list in staff directory
        /// </summary>
        public bool ListStaffDirectory { get; set; }

        /// <summary>
        /// Timestamp for directory module.
        /// </summary>
        public DateTime DirectoryTimestamp { get; set; }

        /// <summary>
        /// The login id for the directory module.
        /// </summary>
        public string DirectoryUserID { get; set; } = "";

        #endregion

        #region W4 Data

        /// <summary>
        /// The marital status. 0 - Single,1 - Married, 2 - Married But Withhold At Higher Single Rate
        /// </summary>
        public int W4MaritalStatus { get; set; }

        /// <summary>
        /// The number of claimed allowances.
        /// </summary>
        public int W4ClaimedAllowances { get; set; }

        /// <summary>
        /// The additional withholding amount.
        /// </summary>
        public decimal W4AdditionalWithholding { get; set; }

        /// <summary>
        /// Exemption flag.
        /// </summary>
        public bool W4IsExempt { get; set; }

        /// <summary>
        /// The signature date record.
        /// </summary>
        public DateTime W4SignatureDate { get; set; }

        /// <summary>
        /// Timestamp for W4 module. This represents the last time the W4 module
        /// was updated.
        /// </summary>
        public DateTime W4Timestamp { get; set; }

        /// <summary>
        /// The login id for the W4 module.
        /// </summary>
        public string W4UserID { get; set; } = "";

        #endregion

        #region Payroll and Ancillary Data

        /// <summary>
        /// Pay period string
        /// </summary>
        public string PayPeriodSet { get; set; }

        /// <summary>
        /// Use the default pay period list from settings or the PayPeriods list.
        /// </summary>
        public bool UseDefaultPayPeriods { get; set; }

        /// <summary>
        /// The list of active pay periods.
        /// </summary>
        public List<bool> PayPeriods { get; set; } = new List<bool>();

        /// <summary>
        /// The list of paid pay periods.
        /// </summary>
        public List<PayPeriod> PaidPayPeriods { get; set; } = new List<PayPeriod>();

        /// <summary>
        /// Direct deposit routing number.
        /// </summary>
        public string BankRoutingNumber { get; set; }

        /// <summary>
        /// Direct deposit account number.
        /// </summary>
        public string BankAccountNumber { get; set; }

        /// <summary>
        /// The employee total salary.
        /// </summary>
        public decimal TotalSalary { get; set; }

        /// <summary>
        /// The total FTE
        /// </summary>
        public decimal TotalFte { get; set; }

        /// <summary>
        /// Total hours per day
        /// </summary>
        public decimal HoursPerDay { get; set; }

        /// <summary>
        /// Total assignment count
        /// </summary>
        public int AssignmentCount { get; set; }

        #endregion

        #region Message Encoding Restrictions and Interfaces

        /// <summary>
        /// Represents the portal login information.
        /// </summary>
        /// <remarks>This is an automatic conversion, do not use it.</remarks>
        public EmployeePortalInfo PortalInfo { get; set; } = new EmployeePortalInfo();

        /// <summary>
        /// The employee's contacts
        /// </summary>
        public List<EmployeeContact> Contacts { get; set; } = new List<EmployeeContact>();

        /// <summary>
        /// The employee's credentials
        /// </summary>
        public List<EmployeeCredential> Credentials { get; set; } = new List<EmployeeCredential>();

        /// <summary>
        /// The employee's shifts.
        /// </summary>
        public List<EmployeeShiftRecord> Shifts { get; set; } = new List<EmployeeShiftRecord>();

        /// <summary>
        /// The employee's teaching experience.
        /// </summary>
        public List<EmployeeExperience> Experience { get; set; } = new List<EmployeeExperience>();

        /// <summary>
        /// The employee's training.
        /// </summary>
        public List<EmployeeTraining> Training { get; set; } = new List<EmployeeTraining>();

        /// <summary>
        /// The employee's degrees.
        /// </summary>
        public List<Degree> Degrees { get; set; } = new List<Degree>();

        /// <summary>
        /// The employee's certifications.
        /// </summary>
        public List<Certification> Certifications { get; set; } = new List<Certification>();

        /// <summary>
        /// The employee's units.
        /// </summary>
        public List<Units> Units { get; set; } = new List<Units>();

        /// <summary>
        /// The employee's events.
        /// </summary>
        public List<EmployeeEvent> Events { get; set; } = new List<EmployeeEvent>();

        /// <summary>
        /// The employee's evaluations.
        /// </summary>
        public List<EmployeeEvaluation> Evaluations { get; set; } = new List<EmployeeEvaluation>();

        /// <summary>
        /// The employee's benefit plan assignments.
        /// </summary>
        public List<DateItem> BenefitPlans { get; set; } = new List<DateItem>();

        /// <summary>
        /// The employee's retirement plan assignments.
        /// </summary>
        public List<DateItem> RetirementPlans { get; set; } = new List<DateItem>();

        /// <summary>
        /// The employee's jobs.
        /// </summary>
        public List<Job> Jobs { get; set; } = new List<Job>();

        /// <summary>
        /// The employee's position links.
        /// </summary>
        public List<EmployeePositionRecord> PositionRecords { get; set; } = new List<EmployeePositionRecord>();

        /// <summary>
        /// The employee's position data.
        /// </summary>
        public List<PositionEmployeeData> PositionComputations { get; set; } = new List<PositionEmployeeData>();

        /// <summary>
        /// The employee's benefit data
        /// </summary>
        public EmployeeBenefitData Benefits { get; set; } = new EmployeeBenefitData();

        /// <summary>
        /// The employee's dependents
        /// </summary>
        public List<Dependent> Dependents { get; set; } = new List<Dependent>();

        /// <summary>
        /// The employee's leave item
        /// </summary>
        public List<EmployeeLeaveItem> LeaveItems { get; set; } = new List<EmployeeLeaveItem>();

        /// <summary>
        /// Payroll items.
        /// </summary>
        public List<HRPayrollItem> PayrollItems { get; set; } = new List<HRPayrollItem>();

        /// <summary>
        /// Budget items.
        /// </summary>
        public List<HRPayrollItem> BudgetItems { get; set; } = new List<HRPayrollItem>();

        /// <summary>
        /// The employee's deduction period data
        /// </summary>
        public EmployeeDeductionData DeductionData { get; set; } = new EmployeeDeductionData();

        /// <summary>
        /// The employee's deduction plans
        /// </summary>
        public List<EmployeeDeductionPlan> DeductionPlans { get; set; } = new List<EmployeeDeductionPlan>();

        /// <summary>
        /// A list of changed fields.
        /// </summary>
        public Dictionary<string, string> ChangedFields { get; } = new Dictionary<string, string>();

        public enum EncodingRestriction
        {
            None,
            Main,
            W4,
            Benefits,
        }

        /// <summary>
        /// The primary job classification
        /// </summary>
        public string PrimaryJobClassification { get; set; } = "";

        #endregion

        #endregion

        #region Public Functions

        /// <summary>
        /// Initializes a new instance of the Employee class.
        /// </summary>
        public Employee()
        {
            Clear();
        }

        /// <summary>
        /// Clears the employee object.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            this.ID = 0;
            this.HireDate = StandardValues.DefaultDate;
            this.OriginalHireDate = StandardValues.DefaultDate;
            this.TerminationStatus = "";
            this.TerminationDate = StandardValues.DefaultMaxDate;
            this.RetirementDate = StandardValues.DefaultMaxDate;
            this.IsManager = false;
            this.LegalLastName = "";
            this.LegalFirstName = "";
            this.LegalMiddleName = "";
            this.AltLastName = "";
            this.AltFirstName = "";
            this.AltMiddleName = "";
            this.StateID = "";
            this.LocalID = "";
            this.DriversLicense = "";
            this.DriversLicenseExpireDate = StandardValues.DefaultMaxDate;
            this.IdentificationTimestamp = StandardValues.DefaultDate;
            this.IdentificationUserID = "";
            this.FingerPrintDate = StandardValues.DefaultDate;
            this.FingerPrintID = "";
            this.FingerPrintDOJDate = StandardValues.DefaultDate;
            this.FingerPrintFBIDate = StandardValues.DefaultDate;
            this.DrugTestDate = StandardValues.DefaultDate;
            this.DrugTestResult = "";
            this.IDCustomField1 = "";
            this.IDCustomField2 = "";
            this.IDCustomField3 = "";
            this.IDCustomField4 = "";
            this.ProfilePhoto.Clear();
            this.BadgePhoto.Clear();
            this.Photos.Clear();
            this.CustomField1 = "";
            this.CustomField2 = "";
            this.CustomField3 = "";
            this.CustomField4 = "";
            this.State = EmployeeState.Active;
            this.Type = "";
            this.JobGroup = "";
            this.BargainingGroup = "";
            this.Class = "";
            this.Department = "";
            this.PrimaryDepartment = "";
            this.Ethnicity = "";
            this.Races.Clear();
            this.Languages = "";
            this.DemographicsTimestamp = StandardValues.DefaultDate;
            this.DemographicsUserID = "";
            this.PortalUseWorkEmail = true;
            this.PortalSSOEnabled = false;
            this.PortalStatus = EmployeePortalState.Unregistered;
            this.ListAddress = false;
            this.ListEmail = false;
            this.ListPhone = false;
            this.ListStaffDirectory = false;
            this.DirectoryTimestamp = StandardValues.DefaultDate;
            this.DirectoryUserID = "";
            this.W4MaritalStatus = 0;
            this.W4ClaimedAllowances = -1;
            this.W4AdditionalWithholding = -1;
            this.W4IsExempt = false;
            this.W4SignatureDate = StandardValues.DefaultDate;
            this.W4UserID = "";
            this.W4Timestamp = StandardValues.DefaultDate;
            this.PayPeriodSet = "";
            this.UseDefaultPayPeriods = true;
            this.PayPeriods.Clear();
            this.PaidPayPeriods.Clear();
            this.BankAccountNumber = null;
            this.BankRoutingNumber = null;
            this.TotalSalary = 0;
            this.TotalFte = 0;
            this.HoursPerDay = 0;
            this.AssignmentCount = 0;
            this.PortalInfo.Clear();
            this.Shifts.Clear();
            this.Units.Clear();
            this.Events.Clear();
            this.Evaluations.Clear();
            this.PositionRecords.Clear();
            this.ChangedFields.Clear();
            this.Contacts.Clear();
            this.Credentials.Clear();
            this.Experience.Clear();
            this.Training.Clear();
            this.Degrees.Clear();
            this.Certifications.Clear();
            this.Jobs.Clear();
            this.PositionComputations.Clear();
            this.Benefits.Clear();
            this.Dependents.Clear();
            this.BenefitPlans.Clear();
            this.RetirementPlans.Clear();
            this.PayrollItems.Clear();
            this.BudgetItems.Clear();
            this.DeductionData.Clear();
            this.DeductionPlans.Clear();
            this.LeaveItems.Clear();
            this.EvaluationPlan = "";
            this.TBDueDate = StandardValues.DefaultDate;
            this.DefaultManagerID = 0;
            this.PrimaryJobClassification = "";
            this.PrimaryJobStatus = "";
        }

        /// <summary>
        /// Set the state from a string.
        /// </summary>
        /// <param name="state">The state to set.</param>
        public void SetState(string state)
        {
            if (state.Length == 0)
            {
                this.State = EmployeeState.Active;
                return;
            }
            switch (state.ToLower()[0])
            {
                case 'h':
                    this.State = EmployeeState.Hire;
                    break;
                case 'i':
                    this.State = EmployeeState.Inactive;
                    break;
                default:
                    this.State = EmployeeState.Active;
                    break;
            }
        }

        #endregion

        #region Message encoding and decoding

        /// <summary>
        /// Message encode the object with default information.
        /// </summary>
        /// <remarks>This uses the base version, so you should be able to call the encode with the base and 
        /// it will still work correctly.</remarks>
        /// <returns>The encoded map.</returns>
        public override MsgData MsgEncode()
        {
            MsgDataMap msg = new MsgDataMap();

            msg.PutValue("IsManager", this.IsManager);
            msg.PutItem("Base", base.MsgEncode());
            msg.PutValue("EmpID", this.ID);
            msg.PutValue("HireDate", this.HireDate);
            msg.PutValue("OriginalHireDate", this.OriginalHireDate);
            msg.PutValue("Type", this.Type);
            msg.PutValue("PrimaryJobClassification", this.PrimaryJobClassification);
            msg.PutValue("JobGroup", this.JobGroup);
            msg.PutValue("BargainingGroup", this.BargainingGroup);
            msg.PutValue("Class", this.Class);
            msg.PutValue("Department", this.Department);
            msg.PutValue("PrimaryDepartment", this.PrimaryDepartment);
            msg.PutValue("State", this.State.ToString());
            msg.PutValue("PrimaryJobStatus", this.PrimaryJobStatus);
            msg.PutValue("TerminationStatus", this.TerminationStatus);
            msg.PutValue("TerminationDate", this.TerminationDate);
            msg.PutValue("RetirementDate", this.RetirementDate);
            msg.PutValue("CustomField1", this.CustomField1);
            msg.PutValue("CustomField2", this.CustomField2);
            msg.PutValue("CustomField3", this.CustomField3);
            msg.PutValue("CustomField4", this.CustomField4);

            msg.PutValue("HoursPerDay", this.HoursPerDay);
            msg.PutValue("TotalSalary", this.TotalSalary);
            msg.PutValue("FTE", this.TotalFte);

            msg.PutValue("StateID", this.StateID);
            msg.PutValue("LocalID", this.LocalID);
            msg.PutValue("LegalLastName", this.LegalLastName);
            msg.PutValue("LegalFirstName", this.LegalFirstName);
            msg.PutValue("LegalMiddleName", this.LegalMiddleName);
            msg.PutValue("AltLastName", this.AltLastName);
            msg.PutValue("AltFirstName", this.AltFirstName);
            msg.PutValue("AltMiddleName", this.AltMiddleName);
            msg.PutValue("DriversLicense", this.DriversLicense);
            msg.PutValue("DriversLicenseExpireDate", this.DriversLicenseExpireDate);
            msg.PutValue("FingerPrintDate", this.FingerPrintDate);
            msg.PutValue("FingerPrintDOJDate", this.FingerPrintDOJDate);
            msg.PutValue("FingerPrintFBIDate", this.FingerPrintFBIDate);
            msg.PutValue("FingerPrintID", this.FingerPrintID);
            msg.PutValue("DrugTestResult", this.DrugTestResult);
            msg.PutValue("DrugTestDate", this.DrugTestDate);
            msg.PutValue("IDCustomField1", this.IDCustomField1);
            msg.PutValue("IDCustomField2", this.IDCustomField2);
            msg.PutValue("IDCustomField3", this.IDCustomField3);
            msg.PutValue("IDCustomField4", this.IDCustomField4);
            msg.PutValue("IdentificationTimestamp", this.IdentificationTimestamp);
            msg.PutValue("IdentificationUserID", this.IdentificationUserID);

            msg.PutValue("Ethnicity", this.Ethnicity);
            msg.PutValue("Languages", this.Languages);
            msg.PutValue("DemographicsTimestamp", this.DemographicsTimestamp);
            msg.PutValue("DemographicsUserID", this.DemographicsUserID);

            MsgDataArray raceArray = new MsgDataArray();
            foreach (string race in this.Races)
            {
                MsgDataMap item = new MsgDataMap();
                item.PutValue("Race", race);
                raceArray.AddItem(item);
            }
            msg.PutItem("RaceArray", raceArray);

            msg.PutItem("PhotoArray", MsgDataArray.CreateFromObjects(this.Photos));
            msg.PutItem("ProfilePhoto", this.ProfilePhoto);
            msg.PutItem("BadgePhoto", this.BadgePhoto);

            msg.PutValue("W4MaritalStatus", this.W4MaritalStatus);
            msg.PutValue("W4ClaimedAllowances", this.W4ClaimedAllowances);
            msg.PutValue("W4AdditionalWithholding", this.W4AdditionalWithholding);
            msg.PutValue("W4IsExempt", this.W4IsExempt);
            msg.PutValue("W4SignatureDate", this.W4SignatureDate);
            msg.PutValue("W4Timestamp", this.W4Timestamp);
            msg.PutValue("W4UserID", this.W4UserID);

            msg.EncodeObject("Benefits", this.Benefits);

            MsgDataArray benefitArray = new MsgDataArray();
            foreach (var x in this.BenefitPlans)
                benefitArray.AddItem(x.MsgEncode());
            msg.PutItem("BenefitPlanArray", benefitArray);

            MsgDataArray retirementArray = new MsgDataArray();
            foreach (var x in this.RetirementPlans)
                retirementArray.AddItem(x.MsgEncode());
            msg.PutItem("RetirementPlanArray", retirementArray);

            MsgDataArray depArray = new MsgDataArray();
            foreach (var x in this.Dependents)
                depArray.AddItem(x.MsgEncode());
            msg.PutItem("DependentArray", depArray);

            msg.PutItem("DeductionData", this.DeductionData);
            msg.PutValue("PortalUseWorkEmail", this.PortalUseWorkEmail);
            msg.PutValue("ListAddress", this.ListAddress);
            msg.PutValue("ListPhone", this.ListPhone);
            msg.PutValue("ListEmail", this.ListEmail);
            msg.PutValue("ListStaffDirectory", this.ListStaffDirectory);
            msg.PutValue("DirectoryTimestamp", this.DirectoryTimestamp);
            msg.PutValue("DirectoryUserID", this.DirectoryUserID);
            msg.PutValue("PortalSSOEnabled", this.PortalSSOEnabled);
            string status = "Unregistered";
            switch (this.PortalStatus)
            {
                case EmployeePortalState.Unregistered:
                    status = "Unregistered";
                    break;
                case EmployeePortalState.Registered:
                    status = "Registered";
                    break;
                case EmployeePortalState.AccessRequested:
                    status = "Access Requested";
                    break;
                case EmployeePortalState.Blocked:
                    status = "Blocked";
                    break;
            }
            msg.PutValue("PortalStatus", status);
            msg.PutValue("PortalAccessLevel", this.PortalInfo.AccessLevel);
            msg.PutNullableValue("PayPeriodSet", this.PayPeriodSet);
            msg.PutValue("UseDefaultPayPeriods", this.UseDefaultPayPeriods);
            msg.PutItem("PayPeriodArray", this.PayPeriods.Select(x => x ? "1" : "0").MsgEncode());
            msg.PutItem("PaidPayPeriodArray", MsgDataArray.CreateFromObjects(this.PaidPayPeriods));
            msg.PutNullableValue("BankAccountNumber", this.BankAccountNumber);
            msg.PutNullableValue("BankRoutingNumber", this.BankRoutingNumber);

            msg.PutItem("PhotoArray", MsgDataArray.CreateFromObjects(this.Photos));
            msg.EncodeObject("ProfilePhoto", this.ProfilePhoto);
            msg.EncodeObject("BadgePhoto", this.BadgePhoto);

            msg.PutValue("EvaluationPlan", this.EvaluationPlan);
            msg.PutValue("AssignmentCount", this.AssignmentCount);
            msg.PutValue("TBDueDate", this.TBDueDate);
            msg.PutValue("DefaultManagerID", this.DefaultManagerID);
            msg.PutValue("PrimaryJobClassification", this.PrimaryJobClassification);
            msg.PutValue("PrimaryJobStatus", this.PrimaryJobStatus);

            #region Encode Assigned Arrays

            msg.PutItem("PositionArray", MsgDataArray.CreateFromObjects(PositionRecords));
            msg.PutItem("ContactArray", MsgDataArray.CreateFromObjects(this.Contacts));
            msg.PutItem("CredentialArray", MsgDataArray.CreateFromObjects(this.Credentials));
            msg.PutItem("ExperienceArray", MsgDataArray.CreateFromObjects(this.Experience));
            msg.PutItem("TrainingArray", MsgDataArray.CreateFromObjects(this.Training));
            msg.PutItem("DegreeArray", MsgDataArray.CreateFromObjects(this.Degrees));
            msg.PutItem("CertificationArray", MsgDataArray.CreateFromObjects(this.Certifications));
            msg.PutItem("UnitsArray", MsgDataArray.CreateFromObjects(this.Units));
            msg.PutItem("JobArray", MsgDataArray.CreateFromObjects(this.Jobs));
            msg.PutItem("EventArray", MsgDataArray.CreateFromObjects(this.Events));
            msg.PutItem("EvaluationArray", MsgDataArray.CreateFromObjects(this.Evaluations));
            msg.PutItem("DeductionPlanArray", MsgDataArray.CreateFromObjects(this.DeductionPlans));
            msg.PutItem("LeaveItemArray", MsgDataArray.CreateFromObjects(this.LeaveItems));
            msg.PutItem("BudgetItemArray", MsgDataArray.CreateFromObjects(this.BudgetItems));
            msg.PutItem("PayrollItemArray", MsgDataArray.CreateFromObjects(this.PayrollItems));
            msg.PutItem("ShiftArray", MsgDataArray.CreateFromObjects(this.Shifts));

            MsgDataArray array = new MsgDataArray();
            foreach (KeyValuePair<string, string> x in this.ChangedFields)
            {
                MsgDataMap map = new MsgDataMap();
                map.PutValue("Field", x.Key);
                map.PutValue("Data", x.Value);
                array.AddItem(map);
            }
            msg.PutItem("ChangedFieldsArray", array);

            #endregion

            return msg;
        }

        /// <summary>
        /// Decode the object from the given data.
        /// </summary>
        /// <param name="data">The data to decode, if its not a map an exception will be thrown.</param>
        public override void MsgDecode(MsgData data)
        {
            MsgDataMap map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            if (map.ContainsKey("Base"))
                base.MsgDecode(map.GetItem("Base"));

            this.ID = map.GetValue("EmpID", this.ID);
            this.HireDate = map.GetValue("HireDate", this.HireDate);
            this.OriginalHireDate = map.GetValue("OriginalHireDate", this.OriginalHireDate);
            this.Type = map.GetValue("Type", this.Type);
            this.JobGroup = map.GetValue("JobGroup", this.JobGroup);
            this.BargainingGroup = map.GetValue("BargainingGroup", this.BargainingGroup);
            this.Class = map.GetValue("Class", this.Class);
            this.Department = map.GetValue("Department", this.Department);
            this.PrimaryDepartment = map.GetValue("PrimaryDepartment", this.PrimaryDepartment);
            this.IsManager = map.GetValue("IsManager", this.IsManager);
            this.PrimaryJobStatus = map.GetValue("PrimaryJobStatus", this.PrimaryJobStatus);
            this.SetState(map.GetValue("State", this.State.ToString()));
            this.TerminationStatus = map.GetValue("TerminationStatus", this.TerminationStatus);
            this.TerminationDate = map.GetValue("TerminationDate", this.TerminationDate);
            this.RetirementDate = map.GetValue("RetirementDate", this.RetirementDate);
            this.CustomField1 = map.GetValue("CustomField1", this.CustomField1);
            this.CustomField2 = map.GetValue("CustomField2", this.CustomField2);
            this.CustomField3 = map.GetValue("CustomField3", this.CustomField3);
            this.CustomField4 = map.GetValue("CustomField4", this.CustomField4);

            this.StateID = map.GetValue("StateID", this.StateID);
            this.LocalID = map.GetValue("LocalID", this.LocalID);
            this.LegalLastName = map.GetValue("LegalLastName", this.LegalLastName);
            this.LegalFirstName = map.GetValue("LegalFirstName", this.LegalFirstName);
            this.LegalMiddleName = map.GetValue("LegalMiddleName", this.LegalMiddleName);
            this.AltLastName = map.GetValue("AltLastName", this.AltLastName);
            this.AltFirstName = map.GetValue("AltFirstName", this.AltFirstName);
            this.AltMiddleName = map.GetValue("AltMiddleName", this.AltMiddleName);
            this.DriversLicense = map.GetValue("DriversLicense", this.DriversLicense);
            this.DriversLicenseExpireDate = map.GetValue("DriversLicenseExpireDate", this.DriversLicenseExpireDate);
            this.IdentificationTimestamp = map.GetValue("IdentificationTimestamp", this.IdentificationTimestamp);
            this.IdentificationUserID = map.GetValue("IdentificationUserID", this.IdentificationUserID);
            this.FingerPrintDate = map.GetValue("FingerPrintDate", this.FingerPrintDate);
            this.FingerPrintID = map.GetValue("FingerPrintID", this.FingerPrintID);
            this.FingerPrintDOJDate = map.GetValue("FingerPrintDOJDate", this.FingerPrintDOJDate);
            this.FingerPrintFBIDate = map.GetValue("FingerPrintFBIDate", this.FingerPrintFBIDate);
            this.DrugTestDate = map.GetValue("DrugTestDate", this.DrugTestDate);
            this.DrugTestResult = map.GetValue("DrugTestResult", this.DrugTestResult);
            this.IDCustomField1 = map.GetValue("IDCustomField1", this.IDCustomField1);
            this.IDCustomField2 = map.GetValue("IDCustomField2", this.IDCustomField2);
            this.IDCustomField3 = map.GetValue("IDCustomField3", this.IDCustomField3);
            this.IDCustomField4 = map.GetValue("IDCustomField4", this.IDCustomField4);

            if (map.ContainsKey("PhotoArray"))
                this.Photos = map.GetArray("PhotoArray")?.DecodeToList<PhotoData>() ?? new List<PhotoData>();
            if (map.ContainsKey("ProfilePhoto"))
                map.DecodeObject("ProfilePhoto", this.ProfilePhoto);
            if (map.ContainsKey("BadgePhoto"))
                map.DecodeObject("BadgePhoto", this.BadgePhoto);

            this.Ethnicity = map.GetValue("Ethnicity", this.Ethnicity);
            this.Languages = map.GetValue("Languages", this.Languages);
            this.DemographicsTimestamp = map.GetValue("DemographicsTimestamp", this.DemographicsTimestamp);
            this.DemographicsUserID = map.GetValue("DemographicsUserID", this.DemographicsUserID);
            this.Races.Clear();
            MsgDataArray raceArray = map.GetArray("RaceArray");
            if (raceArray != null)
                foreach (MsgDataMap item in raceArray.Cast<MsgDataMap>())
                    if (item.ContainsKey("Race"))
                        this.Races.Add(item.GetString("Race"));

            this.PortalUseWorkEmail = map.GetValue("PortalUseWorkEmail", this.PortalUseWorkEmail);
            this.ListAddress = map.GetValue("ListAddress", this.ListAddress);
            this.ListEmail = map.GetValue("ListEmail", this.ListEmail);
            this.ListPhone = map.GetValue("ListPhone", this.ListPhone);
            this.ListStaffDirectory = map.GetValue("ListStaffDirectory", this.ListStaffDirectory);
            this.DirectoryTimestamp = map.GetValue("DirectoryTimestamp", this.DirectoryTimestamp);
            this.DirectoryUserID = map.GetValue("DirectoryUserID", this.DirectoryUserID);
            this.PortalSSOEnabled = map.GetValue("PortalSSOEnabled", this.PortalSSOEnabled);
            string status = map.GetValue("PortalStatus", "Unregistered");
            if (status.Length == 0)
                status = "Unregistered";
            switch (status.ToLower()[0])
            {
                case 'b':
                    this.PortalStatus = EmployeePortalState.Blocked;
                    break;
                case 'a':
                    this.PortalStatus = EmployeePortalState.AccessRequested;
                    break;
                case 'r':
                    this.PortalStatus = EmployeePortalState.Registered;
                    break;
                default:
                    this.PortalStatus = EmployeePortalState.Unregistered;
                    break;
            }
            this.EvaluationPlan = map.GetValue("EvaluationPlan", this.EvaluationPlan);

            this.W4MaritalStatus = map.GetValue("W4MaritalStatus", this.W4MaritalStatus);
            this.W4ClaimedAllowances = map.GetValue("W4ClaimedAllowances", this.W4ClaimedAllowances);
            this.W4AdditionalWithholding = map.GetValue("W4AdditionalWithholding", this.W4AdditionalWithholding);
            this.W4IsExempt = map.GetValue("W4IsExempt", this.W4IsExempt);
            this.W4SignatureDate = map.GetValue("W4SignatureDate", this.W4SignatureDate);
            this.W4Timestamp = map.GetValue("W4Timestamp", this.W4Timestamp);
            this.W4UserID = map.GetValue("W4UserID", this.W4UserID);
            this.PayPeriodSet = map.GetNullableValue("PayPeriodSet", this.PayPeriodSet);
            this.UseDefaultPayPeriods = map.GetValue("UseDefaultPayPeriods", this.UseDefaultPayPeriods);

            if (map.ContainsKey("PaidPayPeriodArray"))
                this.PaidPayPeriods = map.GetArray("PaidPayPeriodArray")?.DecodeToList<PayPeriod>() ?? new List<PayPeriod>();

            List<string> oldFormatPayPeriods = new List<string>();
            if (map.ContainsKey("PayPeriodArray"))
                oldFormatPayPeriods.MsgDecode(map.GetItem("PayPeriodArray"));

            this.PayPeriods = new List<bool>(oldFormatPayPeriods.Select(x => x == "1"));

            this.BankRoutingNumber = map.GetNullableValue("BankRoutingNumber");
            this.BankAccountNumber = map.GetNullableValue("BankAccountNumber");
            map.DecodeObject("DeductionData", this.DeductionData);

            this.TotalSalary = map.GetValue("TotalSalary", this.TotalSalary);
            this.TotalFte = map.GetValue("FTE", this.TotalFte);
            this.HoursPerDay = map.GetValue("HoursPerDay", this.HoursPerDay);
            this.AssignmentCount = map.GetValue("AssignmentCount", this.AssignmentCount);

            int accessLevel = 0;
            accessLevel = map.GetValue("PortalAccessLevel", accessLevel);
            PortalInfo.AccessLevel = accessLevel;

            this.TBDueDate = map.GetValue("TBDueDate", this.TBDueDate);
            this.DefaultManagerID = map.GetValue("DefaultManagerID", this.DefaultManagerID);
            this.PrimaryJobClassification = map.GetValue("PrimaryJobClassification", this.PrimaryJobClassification);
            this.PrimaryJobStatus = map.GetValue("PrimaryJobStatus", this.PrimaryJobStatus);

            #region Decode Assigned Arrays

            MsgDataArray contactArray = map.GetArray("ContactArray");
            if (contactArray != null)
            {
                this.Contacts.Clear();
                foreach (MsgData item in contactArray)
                {
                    EmployeeContact contact = new EmployeeContact();
                    contact.MsgDecode(item);
                    this.Contacts.Add(contact);
                }
            }

            MsgDataArray credentialArray = map.GetArray("CredentialArray");
            if (credentialArray != null)
            {
                this.Credentials.Clear();
                foreach (MsgData item in credentialArray)
                {
                    EmployeeCredential credential = new EmployeeCredential();
                    credential.MsgDecode(item);
                    this.Credentials.Add(credential);
                }
            }

            MsgDataArray experienceArray = map.GetArray("ExperienceArray");
            if (experienceArray != null)
            {
                this.Experience.Clear();
                foreach (MsgData item in experienceArray)
                {
                    EmployeeExperience experience = new EmployeeExperience();
                    experience.MsgDecode(item);
                    this.Experience.Add(experience);
                }
            }

            MsgDataArray trainingArray = map.GetArray("TrainingArray");
            if (trainingArray != null)
            {
                this.Training.Clear();
                foreach (MsgData item in trainingArray)
                {
                    EmployeeTraining training = new EmployeeTraining();
                    training.MsgDecode(item);
                    this.Training.Add(training);
                }
            }

            MsgDataArray degreeArray = map.GetArray("DegreeArray");
            if (degreeArray != null)
            {
                this.Degrees.Clear();
                foreach (MsgData item in degreeArray)
                {
                    Degree degree = new Degree();
                    degree.MsgDecode(item);
                    this.Degrees.Add(degree);
                }
            }

            MsgDataArray certificationArray = map.GetArray("CertificationArray");
            if (certificationArray != null)
            {
                this.Certifications.Clear();
                foreach (MsgData item in certificationArray)
                {
                    Certification certification = new Certification();
                    certification.MsgDecode(item);
                    this.Certifications.Add(certification);
                }
            }

            MsgDataArray unitsArray = map.GetArray("UnitsArray");
            if (unitsArray != null)
            {
                this.Units.Clear();
                foreach (MsgData item in unitsArray)
                {
                    Units u = new Units();
                    u.MsgDecode(item);
                    this.Units.Add(u);
                }
            }

            MsgDataArray jobArray = map.GetArray("JobArray");
            if (jobArray != null)
            {
                this.Jobs.Clear();
                foreach (MsgData item in jobArray)
                {
                    Job job = new Job();
                    job.MsgDecode(item);
                    this.Jobs.Add(job);
                }
            }

            MsgDataArray eventArray = map.GetArray("EventArray");
            if (eventArray != null)
            {
                this.Events.Clear();
                foreach (MsgData item in eventArray)
                {
                    EmployeeEvent evt = new EmployeeEvent();
                    evt.MsgDecode(item);
                    this.Events.Add(evt);
                }
            }

            MsgDataArray evalArray = map.GetArray("EvaluationArray");
            if (evalArray != null)
            {
                this.Evaluations.Clear();
                foreach (MsgData item in evalArray)
                {
                    EmployeeEvaluation eval = new EmployeeEvaluation();
                    eval.MsgDecode(item);
                    this.Evaluations.Add(eval);
                }
            }

            if (map.ContainsKey("Benefits"))
                map.DecodeObject("Benefits", this.Benefits);

            MsgDataArray shiftArray = map.GetArray("ShiftArray");
            if (shiftArray != null)
            {
                this.Shifts.Clear();
                foreach (MsgData item in shiftArray)
                {
                    EmployeeShiftRecord sr = new EmployeeShiftRecord();
                    sr.MsgDecode(item);
                    this.Shifts.Add(sr);
                }
            }

            MsgDataArray benefitArray = map.GetArray("BenefitPlanArray");
            if (benefitArray != null)
            {
                this.BenefitPlans.Clear();
                foreach (var x in benefitArray)
                {
                    DateItem plan = new DateItem();
                    plan.MsgDecode(x);
                    this.BenefitPlans.Add(plan);
                }
            }

            MsgDataArray retirementArray = map.GetArray("RetirementPlanArray");
            if (retirementArray != null)
            {
                this.RetirementPlans.Clear();
                foreach (var x in retirementArray)
                {
                    DateItem plan = new DateItem();
                    plan.MsgDecode(x);
                    this.RetirementPlans.Add(plan);
                }
            }


            MsgDataArray depArray = map.GetArray("DependentArray");
            if (depArray != null)
            {
                this.Dependents.Clear();
                foreach (var x in depArray)
                {
                    Dependent dep = new Dependent();
                    dep.MsgDecode(x);
                    this.Dependents.Add(dep);
                }
            }

            MsgDataArray arr = map.GetArray("LeaveItemArray");
            if (arr != null)
            {
                this.LeaveItems.Clear();
                foreach (MsgData item in arr)
                {
                    EmployeeLeaveItem payroll = new EmployeeLeaveItem();
                    payroll.MsgDecode(item);
                    this.LeaveItems.Add(payroll);
                }
            }

            arr = map.GetArray("PayrollItemArray");
            if (arr != null)
            {
                this.PayrollItems.Clear();
                foreach (MsgData item in arr)
                {
                    HRPayrollItem payroll = new HRPayrollItem();
                    payroll.MsgDecode(item);
                    this.PayrollItems.Add(payroll);
                }
            }

            arr = map.GetArray("BudgetItemArray");
            if (arr != null)
            {

                this.BudgetItems.Clear();
                foreach (MsgData item in arr)
                {
                    HRPayrollItem payroll = new HRPayrollItem();
                    payroll.MsgDecode(item);
                    this.BudgetItems.Add(payroll);
                }
            }

            this.DeductionPlans.Clear();
            this.DeductionPlans.AddRange(map.GetArray("DeductionPlanArray")?.DecodeToList<EmployeeDeductionPlan>() ?? new List<EmployeeDeductionPlan>());

            MsgDataArray positionArray = map.GetArray("PositionArray");
            if (positionArray != null)
            {
                this.PositionRecords.Clear();
                foreach (var item in positionArray)
                {
                    EmployeePositionRecord pr = new EmployeePositionRecord();
                    pr.MsgDecode(item);
                    this.PositionRecords.Add(pr);
                }
            }

            MsgDataArray changedArray = map.GetArray("ChangedFieldsArray");
            if (changedArray != null)
            {
                this.ChangedFields.Clear();
                foreach (MsgDataMap item in changedArray.Cast<MsgDataMap>())
                {
                    string field = item.GetValue("Field", "");
                    string fieldData = item.GetValue("Data", "");
                    if (field == "" || fieldData == "")
                        continue;
                    this.ChangedFields[field] = fieldData;
                }
            }

            #endregion
        }

        #endregion
    }
}
