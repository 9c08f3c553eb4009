using System;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Represents a budget year
    /// </summary>
    public class FiscalYear : IMsgEncodable
    {
        /// <summary>
        /// name of fiscal year
        /// </summary>
        /// <remarks>This is actually a year like "2010".</remarks>
        public int Name { get; set; }

        /// <summary>
        /// The version corresponding to this budget year
        /// </summary>
        public string Version { get; set; } = "";

        /// <summary>
        /// read only (computing)
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// archived (computing)
        /// </summary>
        public bool IsArchived { get; set; }

        /// <summary>
        /// disable computations on this sheet
        /// </summary>
        public bool DisableComputation { get; set; }

        /// <summary>
        /// as of date (computing)
        /// </summary>
        public DateTime AsOfDate { get; set; }

        /// <summary>
        /// Salary multiplier
        /// </summary>
        public decimal SalaryMultipler { get; set; }

        /// <summary>
        /// Exclude vacation extra pay?
        /// </summary>
        public bool ExcludeVacationExtraPay { get; set; }

        /// <summary>
        /// Exclude vacant as of?
        /// </summary>
        public bool ExcludeVacantAsOf { get; set; }

        /// <summary>
        /// exclude all vancant positions?
        /// </summary>
        public bool ExcludeVacantAll { get; set; }

        /// <summary>
        /// This controls special permissions in DeptBudget on the position setup tab which allows editing of certain sensitive information
        /// normally hidden from non-budget team users.
        /// </summary>
        public bool EnablePositionEditing { get; set; }

        /// <summary>
        /// This flag indicates whether the dept budget users can change department information.  If checked no changes are permitted.  If not checked
        /// changes are permitted.
        /// </summary>
        public bool DisableDepartmentEditing { get; set; }

        /// <summary>
        /// Indicates whether the current positions were computed using the fiscal year wizard
        /// </summary>
        public bool ComputeCurrentPositions { get; set; }

        /// <summary>
        /// Indicates whether the current employees were computed using the fiscal year wizard
        /// </summary>
        public bool ComputeCurrentEmployees { get; set; }

        /// <summary>
        /// Indicates whether we projected steps in applying population changes on rollover
        /// </summary>
        public bool ProjectSteps { get; set; }

        /// <summary>
        /// Indicates whether we projected longevities in applying population changes on rollover
        /// </summary>
        public bool ProjectLongevities { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public FiscalYear()
        {
            Clear();
        }

        /// <summary>
        /// Clear this object
        /// </summary>
        public void Clear()
        {
            Name = 0;
            Version = "";
            IsReadOnly = false;
            IsArchived = false;
            DisableComputation = false;
            AsOfDate = StandardValues.DefaultDate;
            SalaryMultipler = 0;
            ExcludeVacationExtraPay = false;
            ExcludeVacantAsOf = false;
            ExcludeVacantAll = false;
            DisableDepartmentEditing = false;
            EnablePositionEditing = false;
            ComputeCurrentPositions = false;
            ComputeCurrentEmployees = false;
            ProjectSteps = false;
            ProjectLongevities = false;
        }

        /// <summary>
        /// Cloner
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            var clone = new FiscalYear
            {
                Name = Name,
                Version = Version,
                IsReadOnly = IsReadOnly,
                IsArchived = IsArchived,
                DisableComputation = DisableComputation,
                AsOfDate = AsOfDate,
                SalaryMultipler = SalaryMultipler,
                ExcludeVacationExtraPay = ExcludeVacationExtraPay,
                ExcludeVacantAsOf = ExcludeVacantAsOf,
                ExcludeVacantAll = ExcludeVacantAll,

                EnablePositionEditing = EnablePositionEditing,
                DisableDepartmentEditing = DisableDepartmentEditing,
                ComputeCurrentEmployees = ComputeCurrentEmployees,
                ComputeCurrentPositions = ComputeCurrentPositions,
                ProjectSteps = ProjectSteps,
                ProjectLongevities = ProjectLongevities,
            };
            return clone;
        }

        /// <summary>
        /// Encode into MsgData for transmission
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Year", Name);
            map.PutValue("Version", Version);
            map.PutValue("IsReadOnly", IsReadOnly);
            map.PutValue("IsArchived", IsArchived);
            map.PutValue("DisableComputation", DisableComputation);
            map.PutValue("AsOfDate", AsOfDate);
            map.PutValue("SalaryMultiplier", SalaryMultipler);
            map.PutValue("ExcludeVacationExtraPay", ExcludeVacationExtraPay);
            map.PutValue("ExcludeVacantAsOf", ExcludeVacantAsOf);
            map.PutValue("ExcludeVacantAll", ExcludeVacantAll);
            map.PutValue("EnablePositionEditing", EnablePositionEditing);
            map.PutValue("DisableDeptEditing", DisableDepartmentEditing);
            map.PutValue("ComputeCurrentPositions", ComputeCurrentPositions);
            map.PutValue("ComputeCurrentEmployees", ComputeCurrentEmployees);
            map.PutValue("ProjectSteps", ProjectSteps);
            map.PutValue("ProjectLongevities", ProjectLongevities);

            return map;
        }

        /// <summary>
        /// Decode data message
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap map = data as MsgDataMap;

            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Name = map.GetValue("Year", Name);
            Version = map.GetValue("Version", Version);
            IsReadOnly = map.GetValue("IsReadOnly", IsReadOnly);
            IsArchived = map.GetValue("IsArchived", IsArchived);
            DisableComputation = map.GetValue("DisableComputation", DisableComputation);
            AsOfDate = map.GetValue("AsOfDate", AsOfDate);
            SalaryMultipler = map.GetValue("SalaryMultiplier", SalaryMultipler);
            ExcludeVacationExtraPay = map.GetValue("ExcludeVacationExtraPay", ExcludeVacationExtraPay);
            ExcludeVacantAsOf = map.GetValue("ExcludeVacantAsOf", ExcludeVacantAsOf);
            ExcludeVacantAll = map.GetValue("ExcludeVacantAll", ExcludeVacantAll);
            EnablePositionEditing = map.GetValue("EnablePositionEditing", EnablePositionEditing);
            DisableDepartmentEditing = map.GetValue("DisableDeptEditing", DisableDepartmentEditing);
            ComputeCurrentPositions = map.GetValue("ComputeCurrentPositions", ComputeCurrentPositions);
            ComputeCurrentEmployees = map.GetValue("ComputeCurrentEmployees", ComputeCurrentEmployees);
            ProjectSteps = map.GetValue("ProjectSteps", ProjectSteps);
            ProjectLongevities = map.GetValue("ProjectLongevities", ProjectLongevities);
        }
    }
}
