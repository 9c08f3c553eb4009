/*
 * Models a staffing position: its classification strings, dates and state, FTE and hour figures,
 * cost totals, and lists of assignment, employee, stipend and budget records, with conversion to
 * and from a MsgDataMap. Budget records are held grouped into PositionBudgetDateSet objects by
 * start date. MsgEncode flattens them into one BudgetArray and stamps each record's EffectiveDate
 * with its set's StartDate; MsgDecode regroups them by that date through GetBudgetDateSet. Many
 * wire keys differ from the property names, so the two methods must change together. TotalBenefits
 * and TotalCost are computed on read and are not written to messages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Position : IMsgEncodable
    {
        //---------------------
        public int ID { get; set; }

        public string Definition { get; set; } = "";

        public string ExtraDescription { get; set; } = "";

        public string JobClassificationName { get; set; } = "";

        public string JobCode { get; set; } = "";

        public string DepartmentName { get; set; } = "";

        public string FamilyName { get; set; } = "";

        public string ScheduleName { get; set; } = "";

        public string PositionTypeName { get; set; } = "";

        public string JobGroupName { get; set; } = "";

        public string Class { get; set; } = "";

        public string BargainingGroup { get; set; } = "";

        public string Track { get; set; } = "";

        public string FunctionName { get; set; } = "";

        public string SubjectName { get; set; } = "";

        public decimal WorkUnits { get; set; }

        public string UnitsDescription { get; set; } = "";

        public string ExtraPayPlanName { get; set; } = "";

        /// <summary>
        /// Read from a message only through ConvertStateString; Clear sets it to Active.
        /// </summary>
        public PositionState State { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// These four figures are stored and sent as given; nothing in this class derives one from
        /// another.
        /// </summary>
        public decimal Fte { get; set; }
        public decimal AllocationFte { get; set; }
        public decimal AnnualizedHoursPerDay { get; set; }
        public decimal AllocationHoursPerDay { get; set; }

        public decimal TotalSalary { get; set; }

        public decimal AssignedPercentage { get; set; }

        public decimal VacantPercentage { get; set; }

        public string Notes { get; set; } = "";

        public int ManagerID { get; set; }

        public int SupervisorID { get; set; }

        public decimal PayFrequency { get; set; }

        public DateTime Timestamp { get; set; }

        public bool AssignmentCarryForward { get; set; }

        public bool IsCarryForwardPossible { get; set; }

        public string CustomField1 { get; set; } = "";

        public string CustomField2 { get; set; } = "";

        public string CustomField3 { get; set; } = "";

        public string CustomField4 { get; set; } = "";

        public decimal BaseSalary { get; set; }
        public decimal ExtraPay { get; set; }
        public decimal TotalStatutory { get; set; }
        public decimal TotalRetirement { get; set; }
        public decimal TotalHealthWelfare { get; set; }

        /// <summary>
        /// Sum of the three benefit totals. For example, statutory 100, retirement 200 and
        /// health/welfare 300 give 600.
        /// </summary>
        public decimal TotalBenefits => (TotalStatutory + TotalRetirement + TotalHealthWelfare);
        /// <summary>
        /// Adds salary and extra pay to the benefits. Continuing the example, 600 plus base 5000
        /// plus extra 400 gives 6000.
        /// </summary>
        public decimal TotalCost => (TotalBenefits + BaseSalary + ExtraPay);

        /// <summary>
        /// Filled only from the message key "AssignmentGridDataArray", which MsgEncode never
        /// writes. MsgDecode empties it first; Clear leaves it as it is.
        /// </summary>
        public List<PositionAssignmentRecord> AssignmentGridDataList { get; set; } = new List<PositionAssignmentRecord>();
        public List<PositionAssignmentRecord> Assignments { get; set; } = new List<PositionAssignmentRecord>();
        public List<PositionAssignmentRecord> AssignmentHistory { get; set; } = new List<PositionAssignmentRecord>();

        public List<PositionEmployeeData> EmployeeData { get; set; } = new List<PositionEmployeeData>();
        /// <summary>
        /// Holds one set per distinct budget start date. When encoding, each record's EffectiveDate
        /// is overwritten with its set's StartDate.
        /// </summary>
        public List<PositionBudgetDateSet> BudgetDateSets { get; set; } = new List<PositionBudgetDateSet>();
        public List<PositionBudgetRecord> Distributions { get; set; } = new List<PositionBudgetRecord>();
        public List<PositionStipend> Stipends { get; set; } = new List<PositionStipend>();
        public string UserID { get; set; } = "";

        //--------------------------
        // LOGIC
        //--------------------------

        public Position()
        {
            // Applies Clear's defaults, which differ from the property initializers for
            // UnitsDescription ("Units"), StartDate, EndDate, ManagerID and SupervisorID (-1).
            Clear();
        }

        public override string ToString()
        {
            // Without a Definition, falls back to classification, department and subject joined by
            // commas without spaces. For example, ID 7 with names J, D and S gives "7 - J,D,S";
            // with Definition X it gives "7 - X".
            if (Definition.Length == 0)
            {
                return $"{ID} - {JobClassificationName},{DepartmentName},{SubjectName}";
            }
            return $"{ID} - {Definition}";
        }

        public virtual void Clear()
        {
            // Resets the stored fields and empties the six record lists in place. TotalSalary,
            // BaseSalary, ExtraPay, the three benefit totals and AssignmentGridDataList are left
            // as they are.
            ID = 0;
            Definition = "";
            ExtraDescription = "";
            JobClassificationName = "";
            JobCode = "";
            DepartmentName = "";
            FamilyName = "";
            ScheduleName = "";
            PositionTypeName = "";
            JobGroupName = "";
            Class = "";
            BargainingGroup = "";
            Track = "";
            FunctionName = "";
            SubjectName = "";
            WorkUnits = 0.0M;
            UnitsDescription = "Units";
            ExtraPayPlanName = "";
            StartDate = StandardValues.DefaultDate;
            EndDate = StandardValues.DefaultMaxDate;
            State = PositionState.Active;

            Fte = 0.0M;
            AllocationFte = 0.0M;
            AnnualizedHoursPerDay = 0.0M;
            AllocationHoursPerDay = 0.0M;

            AssignedPercentage = 0.0M;
            VacantPercentage = 0.0M;

            Notes = "";
            ManagerID = -1;
            SupervisorID = -1;

            PayFrequency = 0.0M;
            AssignmentCarryForward = false;
            IsCarryForwardPossible = false;

            CustomField1 = "";
            CustomField2 = "";
            CustomField3 = "";
            CustomField4 = "";

            Assignments.Clear();
            AssignmentHistory.Clear();
            EmployeeData.Clear();
            BudgetDateSets.Clear();
            Distributions.Clear();
            Stipends.Clear();
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
        }

        //------------------------
        public virtual MsgData MsgEncode()
        {
            MsgDataMap mapData = new MsgDataMap();
            mapData.PutValue("ID", ID);
            mapData.PutValue("Definition", Definition);
            mapData.PutValue("ExtraDescription", ExtraDescription);
            // Several wire keys differ from the property names: "JobClassification", "Department",
            // "Assignment" for FunctionName, "Subject", "Family", "Schedule", "Type" for
            // PositionTypeName, "JobGroup", "ExtraPayPlan", "FTE", "AllocFTE" and
            // "AllocHoursPerDay". MsgDecode reads these same keys.
            mapData.PutValue("JobClassification", JobClassificationName);
            mapData.PutValue("JobCode", JobCode);
            mapData.PutValue("Department", DepartmentName);
            mapData.PutValue("Assignment", FunctionName);
            mapData.PutValue("Subject", SubjectName);
            mapData.PutValue("Family", FamilyName);
            mapData.PutValue("Schedule", ScheduleName);
            mapData.PutValue("Type", PositionTypeName);
            mapData.PutValue("Class", Class);
            mapData.PutValue("JobGroup", JobGroupName);
            mapData.PutValue("BargainingGroup", BargainingGroup);
            mapData.PutValue("Track", Track);
            mapData.PutValue("WorkUnits", WorkUnits);
            mapData.PutValue("UnitsDescription", UnitsDescription);
            mapData.PutValue("ExtraPayPlan", ExtraPayPlanName);
            mapData.PutValue("StartDate", StartDate);
            mapData.PutValue("EndDate", EndDate);
            // State is sent by its enum name. MsgDecode turns it back through ConvertStateString,
            // which looks only at the first letter.
            mapData.PutValue("State", State.ToString());
            mapData.PutValue("FTE", Fte);
            mapData.PutValue("AllocFTE", AllocationFte);
            mapData.PutValue("AnnualizedHoursPerDay", AnnualizedHoursPerDay);
            mapData.PutValue("AllocHoursPerDay", AllocationHoursPerDay);
            mapData.PutValue("TotalSalary", TotalSalary);
            mapData.PutValue("Timestamp", Timestamp);
            mapData.PutValue("UserID", UserID);
            mapData.PutValue("AssignedPercentage", AssignedPercentage);
            mapData.PutValue("VacantPercentage", VacantPercentage);
            mapData.PutValue("Notes", Notes);
            mapData.PutValue("ManagerID", ManagerID);
            mapData.PutValue("SupervisorID", SupervisorID);
            mapData.PutValue("PayFrequency", PayFrequency);
            mapData.PutValue("AssignmentCarryForward", AssignmentCarryForward);
            mapData.PutValue("IsCarryForwardPossible", IsCarryForwardPossible);
            mapData.PutValue("CustomField1", CustomField1);
            mapData.PutValue("CustomField2", CustomField2);
            mapData.PutValue("CustomField3", CustomField3);
            mapData.PutValue("CustomField4", CustomField4);
            mapData.PutValue("BaseSalary", BaseSalary);
            mapData.PutValue("ExtraPay", ExtraPay);
            mapData.PutValue("TotalStatutory", TotalStatutory);
            mapData.PutValue("TotalRetirement", TotalRetirement);
            mapData.PutValue("TotalHealthWelfare", TotalHealthWelfare);
            // The record lists are written even when empty. AssignmentGridDataList and the two
            // derived totals are not written.
            mapData.PutItem("AssignmentArray", MsgDataArray.CreateFromObjects(Assignments));
            mapData.PutItem("AssignmentHistoryArray", MsgDataArray.CreateFromObjects(AssignmentHistory));
            mapData.PutItem("StipendArray", MsgDataArray.CreateFromObjects(Stipends));
            mapData.PutItem("EmpDataArray", MsgDataArray.CreateFromObjects(EmployeeData));
            mapData.PutItem("DistributionArray", MsgDataArray.CreateFromObjects(Distributions));
            // Flattens BudgetDateSets into one array. Each record's EffectiveDate is set to its
            // set's StartDate before it is encoded, which also changes the in-memory record.
            // MsgDecode relies on that date to rebuild the sets. For example, a set on date A with
            // two records and a set on date B with one give three items: two stamped A and one
            // stamped B.
            MsgDataArray arrData = new MsgDataArray();
            foreach (PositionBudgetDateSet  budgetDateSet in BudgetDateSets)
            {
                foreach (PositionBudgetRecord br in budgetDateSet.BudgetRecords)
                {
                    br.EffectiveDate = budgetDateSet.StartDate;
                    arrData.AddItem(br.MsgEncode());
                }
            }
            mapData.PutItem("BudgetArray", arrData);
            return mapData;
        }

        /// <summary>
        /// Overlays message values without calling Clear first, passing each field's current value
        /// as the GetValue default. ID is read first because the grid rows below copy it into
        /// PositionID. Null or non-MsgDataMap data throws MsgDataTypeException.
        /// </summary>
        public virtual void MsgDecode(MsgData data)
        {
            MsgDataMap mapData = data as MsgDataMap ?? throw new MsgDataTypeException(GetType().Name);
            ID = mapData.GetValue("ID", ID);
            Definition = mapData.GetValue("Definition", Definition);
            ExtraDescription = mapData.GetValue("ExtraDescription", ExtraDescription);
            JobClassificationName = mapData.GetValue("JobClassification", JobClassificationName);
            JobCode = mapData.GetValue("JobCode", JobCode);
            DepartmentName = mapData.GetValue("Department", DepartmentName);
            FamilyName = mapData.GetValue("Family", FamilyName);
            ScheduleName = mapData.GetValue("Schedule", ScheduleName);
            PositionTypeName = mapData.GetValue("Type", PositionTypeName);
            JobGroupName = mapData.GetValue("JobGroup", JobGroupName);
            Class = mapData.GetValue("Class", Class);
            BargainingGroup = mapData.GetValue("BargainingGroup", BargainingGroup);
            Track = mapData.GetValue("Track", Track);
            FunctionName = mapData.GetValue("Assignment", FunctionName);
            SubjectName = mapData.GetValue("Subject", SubjectName);
            WorkUnits = mapData.GetValue("WorkUnits", WorkUnits);
            UnitsDescription = mapData.GetValue("UnitsDescription", UnitsDescription);
            ExtraPayPlanName = mapData.GetValue("ExtraPayPlan", ExtraPayPlanName);
            StartDate = mapData.GetValue("StartDate", StartDate);
            EndDate = mapData.GetValue("EndDate", EndDate);
            Fte = mapData.GetValue("FTE", Fte);
            AllocationFte = mapData.GetValue("AllocFTE", AllocationFte);
            AnnualizedHoursPerDay = mapData.GetValue("AnnualizedHoursPerDay", AnnualizedHoursPerDay);
            AllocationHoursPerDay = mapData.GetValue("AllocHoursPerDay", AllocationHoursPerDay);
            TotalSalary = mapData.GetValue("TotalSalary", TotalSalary);
            Timestamp = mapData.GetValue("Timestamp", Timestamp);
            UserID = mapData.GetValue("UserID", UserID);
            AssignedPercentage = mapData.GetValue("AssignedPercentage", AssignedPercentage);
            VacantPercentage = mapData.GetValue("VacantPercentage", VacantPercentage);
            Notes = mapData.GetValue("Notes", Notes);
            ManagerID = mapData.GetValue("ManagerID", ManagerID);
            SupervisorID = mapData.GetValue("SupervisorID", SupervisorID);
            PayFrequency = mapData.GetValue("PayFrequency", PayFrequency);
            AssignmentCarryForward = mapData.GetValue("AssignmentCarryForward", AssignmentCarryForward);
            IsCarryForwardPossible = mapData.GetValue("IsCarryForwardPossible", IsCarryForwardPossible);
            BaseSalary = mapData.GetValue("BaseSalary", BaseSalary);
            ExtraPay = mapData.GetValue("ExtraPay", ExtraPay);
            TotalStatutory = mapData.GetValue("TotalStatutory", TotalStatutory);
            TotalRetirement = mapData.GetValue("TotalRetirement", TotalRetirement);
            TotalHealthWelfare = mapData.GetValue("TotalHealthWelfare", TotalHealthWelfare);

            CustomField1 = mapData.GetValue("CustomField1", CustomField1);
            CustomField2 = mapData.GetValue("CustomField2", CustomField2);
            CustomField3 = mapData.GetValue("CustomField3", CustomField3);
            CustomField4 = mapData.GetValue("CustomField4", CustomField4);
            // State changes only when the key is present; an empty string there yields Active.
            if (mapData.ContainsKey("State"))
                State = ConvertStateString(mapData.GetString("State", ""));
            // The grid list and BudgetDateSets are emptied whether or not their keys are present.
            // The five lists below behave differently: they are kept when their keys are absent,
            // and replaced by an empty list when the key exists but GetArray returns null.
            AssignmentGridDataList.Clear();
            MsgDataArray arrAssignment1 = mapData.GetArray("AssignmentGridDataArray");
            if (arrAssignment1 != null)
            {
                foreach (MsgData md in arrAssignment1)
                {
                    PositionAssignmentRecord par = new PositionAssignmentRecord();
                    par.MsgDecode(md);
                    // Ties each grid row to this position by overwriting whatever PositionID it
                    // decoded.
                    par.PositionID = ID;
                    AssignmentGridDataList.Add(par);
                }
            }

            if (mapData.ContainsKey("AssignmentArray"))
                Assignments = mapData.GetArray("AssignmentArray")?.DecodeToList<PositionAssignmentRecord>() ?? new List<PositionAssignmentRecord>();
            if (mapData.ContainsKey("AssignmentHistoryArray"))
                AssignmentHistory = mapData.GetArray("AssignmentHistoryArray")?.DecodeToList<PositionAssignmentRecord>() ?? new List<PositionAssignmentRecord>();
            if (mapData.ContainsKey("StipendArray"))
                Stipends = mapData.GetArray("StipendArray")?.DecodeToList<PositionStipend>() ?? new List<PositionStipend>();
            if (mapData.ContainsKey("EmpDataArray"))
                EmployeeData = mapData.GetArray("EmpDataArray")?.DecodeToList<PositionEmployeeData>() ?? new List<PositionEmployeeData>();
            if (mapData.ContainsKey("DistributionArray"))
                Distributions = mapData.GetArray("DistributionArray")?.DecodeToList<PositionBudgetRecord>() ?? new List<PositionBudgetRecord>();
            BudgetDateSets.Clear();
            MsgDataArray arr = mapData.GetArray("BudgetArray");
            if (arr != null)
            {
                // Groups records by exact EffectiveDate equality, time of day included. A set is
                // created at the first record with a new date, so sets follow first-seen order.
                // For example, records dated A, B, A yield set A with two records, then set B with
                // one.
                foreach (MsgData d in arr)
                {
                    PositionBudgetRecord pbr = new PositionBudgetRecord();
                    pbr.MsgDecode(d);
                    PositionBudgetDateSet pbds = GetBudgetDateSet(pbr.EffectiveDate);
                    if (pbds == null)
                    {
                        pbds = new PositionBudgetDateSet { StartDate = pbr.EffectiveDate };
                        BudgetDateSets.Add(pbds);
                    }
                    pbds.BudgetRecords.Add(pbr);
                }
                // Called only when BudgetArray is present.
                DateUtilities.PrepareDateItems(BudgetDateSets);
            }
        }

        /// <summary>
        /// Chooses by the first character, lower-cased: 'e' gives Empty, 'r' gives Requisition, and
        /// anything else, including an empty string, gives Active. For example, "EMPTY" and "e"
        /// both give Empty.
        /// </summary>
        public static PositionState ConvertStateString(string stateString)
        {
            if (stateString.Length > 0)
            {
                char c = stateString.ToLower()[0];
                switch (c)
                {
                    case 'e':
                        return PositionState.Empty;
                    case 'r':
                        return PositionState.Requisition;
                }
            }
            return PositionState.Active;

        }

        /// <summary>
        /// Linear search that returns the first set whose StartDate equals effectiveDate, or null.
        /// MsgDecode treats null as the cue to create and add a new set.
        /// </summary>
        private PositionBudgetDateSet GetBudgetDateSet(DateTime effectiveDate)
        {
            foreach (PositionBudgetDateSet pbds in BudgetDateSets)
            {
                if (pbds.StartDate == effectiveDate)
                    return pbds;
            }
            return null;
        }
    }
}
