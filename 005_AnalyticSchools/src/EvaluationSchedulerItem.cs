/*
 * Carries one employee's evaluation scheduling row: identity, group, track, job status, the last
 * and next evaluation with their dates, a validity flag for the next one, and the manager and
 * evaluator. The constructor and MsgDecode both start from Clear, so strings are never null after
 * either one. MsgEncode and MsgDecode use matching key names, one per property.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class EvaluationSchedulerItem : IMsgEncodable
    {
        public int EmpID { get; set; }
        public string Name { get; set; }
        public string BargainingGroup { get; set; }
        public string Track { get; set; }
        public string JobStatus { get; set; }
        public string LastEvalType { get; set; }
        public System.DateTime LastEvalDate { get; set; }
        public string NextEvalType { get; set; }
        public System.DateTime NextEvalDate { get; set; }
        public bool NextEvalInvalid { get; set; }
        public int ManagerID { get; set; }
        public string ManagerName { get; set; }
        public string Evaluator { get; set; }

        public EvaluationSchedulerItem()
        {
            // Calling Clear here gives a new item the same defaults that a decode starts from,
            // rather than null strings and DateTime.MinValue dates.
            Clear();
        }

        public void Clear()
        {
            EmpID = 0;
            Name = "";
            BargainingGroup = "";
            Track = "";
            JobStatus = "";
            LastEvalType = "";
            LastEvalDate = StandardValues.DefaultDate;
            NextEvalType = "";
            NextEvalDate = StandardValues.DefaultDate;
            NextEvalInvalid = false;
            // ManagerID resets to -1 while EmpID resets to 0. MsgDecode passes these as the
            // fallbacks, so the two ids differ when both keys are absent.
            ManagerID = -1;
            ManagerName = "";
            Evaluator = "";
        }

        public MsgData MsgEncode()
        {
            var message = new MsgDataMap();

            message.PutValue("EmpID", EmpID);
            message.PutValue("Name", Name);
            message.PutValue("BargainingGroup", BargainingGroup);
            message.PutValue("Track", Track);
            message.PutValue("JobStatus", JobStatus);
            message.PutValue("LastEvalType", LastEvalType);
            message.PutValue("LastEvalDate", LastEvalDate);
            message.PutValue("NextEvalType", NextEvalType);
            message.PutValue("NextEvalDate", NextEvalDate);
            message.PutValue("NextEvalInvalid", NextEvalInvalid);
            message.PutValue("ManagerID", ManagerID);
            message.PutValue("ManagerName", ManagerName);
            message.PutValue("Evaluator", Evaluator);

            return message;
        }

        public void MsgDecode(MsgData data)
        {
            // Clearing first means every GetValue below receives the reset value as its fallback,
            // not whatever the item held before this decode.
            Clear();

            var map = data as MsgDataMap;

            if (map == null)
            {
                // Only a MsgDataMap can be decoded. An array or any other MsgData raises
                // MsgDataTypeException naming this class, after Clear has already reset the item.
                throw new MsgDataTypeException(GetType().Name);
            }

            EmpID = map.GetValue("EmpID", EmpID);
            Name = map.GetValue("Name", Name);
            BargainingGroup = map.GetValue("BargainingGroup", BargainingGroup);
            Track = map.GetValue("Track", Track);
            JobStatus = map.GetValue("JobStatus", JobStatus);
            LastEvalType = map.GetValue("LastEvalType", LastEvalType);
            LastEvalDate = map.GetValue("LastEvalDate", LastEvalDate);
            NextEvalType = map.GetValue("NextEvalType", NextEvalType);
            NextEvalDate = map.GetValue("NextEvalDate", NextEvalDate);
            NextEvalInvalid = map.GetValue("NextEvalInvalid", NextEvalInvalid);
            ManagerID = map.GetValue("ManagerID", ManagerID);
            ManagerName = map.GetValue("ManagerName", ManagerName);
            Evaluator = map.GetValue("Evaluator", Evaluator);
        }
    }
}
