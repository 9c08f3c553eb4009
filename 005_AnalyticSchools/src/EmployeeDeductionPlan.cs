/*
 * Holds one deduction plan assignment with a start and end date, with message encoding inherited
 * from MsgSerializingObject and a field-by-field CopyFrom.
 */
using Analytic.Engine;
using System;

namespace Analytic.Schools
{
    public class EmployeeDeductionPlan : MsgSerializingObject
    {
        public int ID { get; set; }
        public int DeductionPlanID { get; set; }
        /// <summary>
        /// Has no initializer, so this and UserID are null on a new instance.
        /// </summary>
        public string DeductionPlanName { get; set; }
        public DateTime StartDate { get; set; } = StandardValues.DefaultDate;
        public DateTime EndDate { get; set; } = StandardValues.DefaultMaxDate;
        public string UserID { get; set; }
        public DateTime? Timestamp { get; set; }

        public EmployeeDeductionPlan()
        {
        }

        /// <summary>
        /// Returns the numeric plan ID as text, for example "42" for ID 42, not the plan name.
        /// </summary>
        public override string ToString()
        {
            return DeductionPlanID.ToString();
        }

        public override void CopyFrom(object other)
        {
            var p = (EmployeeDeductionPlan)other;

            ID = p.ID;
            DeductionPlanID = p.DeductionPlanID;
            DeductionPlanName = p.DeductionPlanName;
            StartDate = p.StartDate;
            EndDate = p.EndDate;
            UserID = p.UserID;
            Timestamp = p.Timestamp;
        }
    }
}
