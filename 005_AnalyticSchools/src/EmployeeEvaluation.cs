/*
 * Holds one evaluation record for an employee, with its year, type, status, manager, job details,
 * three dates, notes and a list of evaluation events, and converts it to and from a MsgDataMap.
 * MsgEncode writes each scalar under its property name and the events as an array of their own
 * encodings. MsgDecode resets through Clear, reads the same keys, and rebuilds each event by
 * decoding it into a new EvaluationEvent. The date find strings are not encoded.
 */
using Analytic.Engine;
using System;
using System.Collections.Generic;

namespace Analytic.Schools
{
    public class EmployeeEvaluation : IMsgEncodable
    {
        public int Year { get; set; }
        public string Type { get; set; } = "";
        public string Status { get; set; } = "";
        public string Result { get; set; } = "";
        public int ManagerID { get; set; }
        public string ManagerName { get; set; } = "";
        public string JobClassification { get; set; } = "";
        public string JobStatus { get; set; } = "";
        public DateTime EvaluationDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime NextDate { get; set; }
        public string Notes { get; set; } = "";
        public string EvaluationDateFindString { get; set; } = "";
        public string DueDateFindString { get; set; } = "";
        public string NextDateFindString { get; set; } = "";
        /// <summary>
        /// The list is created once by the initializer. Clear and MsgDecode empty and refill it in
        /// place, so a caller holding a reference to it sees the change.
        /// </summary>
        public List<EvaluationEvent> Events { get; set; } = new List<EvaluationEvent>();
        public DateTime Timestamp { get; set; }
        public string UserID { get; set; } = "";
        public string Evaluator { get; set; } = "";

        /// <summary>
        /// Property initializers run before this body, so Events exists when Clear empties it. A
        /// derived override of Clear runs here, before the derived constructor body.
        /// </summary>
        public EmployeeEvaluation()
        {
            Clear();
        }

        /// <summary>
        /// Resets EvaluationDate to DefaultDate, but DueDate and NextDate to DefaultMaxDate.
        /// </summary>
        public virtual void Clear()
        {
            Type = "";
            Year = 0;
            Result = "";
            ManagerID = 0;
            ManagerName = "";
            JobClassification = "";
            JobStatus = "";
            EvaluationDate = StandardValues.DefaultDate;
            DueDate = StandardValues.DefaultMaxDate;
            NextDate = StandardValues.DefaultMaxDate;
            Notes = "";
            Status = "";
            Evaluator = "";
            EvaluationDateFindString = "";
            DueDateFindString = "";
            NextDateFindString = "";
            Events.Clear();
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
        }

        public MsgData MsgEncode()
        {
            var d = new MsgDataMap();

            d.PutValue(nameof(Type), Type);
            d.PutValue(nameof(Year), Year);
            d.PutValue(nameof(Status), Status);
            d.PutValue(nameof(Result), Result);
            d.PutValue(nameof(ManagerID), ManagerID);
            d.PutValue(nameof(ManagerName), ManagerName);
            d.PutValue(nameof(JobClassification), JobClassification);
            d.PutValue(nameof(JobStatus), JobStatus);
            d.PutValue(nameof(EvaluationDate), EvaluationDate);
            d.PutValue(nameof(DueDate), DueDate);
            d.PutValue(nameof(NextDate), NextDate);
            d.PutValue(nameof(Notes), Notes);
            d.PutValue(nameof(Timestamp), Timestamp);
            d.PutValue(nameof(UserID), UserID);
            d.PutValue(nameof(Evaluator), Evaluator);

            // An empty Events list still writes an empty "EventArray", so that key is present in
            // every encoded message.
            var arr = new MsgDataArray();
            foreach (var e in Events)
                arr.AddItem(e.MsgEncode());
            d.PutItem("EventArray", arr);

            // Timestamp and UserID are put a second time, under the same keys and with the same
            // values written above.
            d.PutValue(nameof(Timestamp), Timestamp);
            d.PutValue(nameof(UserID), UserID);

            return d;
        }

        public void MsgDecode(MsgData data)
        {
            // Clearing first empties Events, so decoding twice does not accumulate events from the
            // earlier call.
            Clear();

            var d = data as MsgDataMap;
            // A null or non-map argument raises MsgDataTypeException carrying the runtime class
            // name, which for a derived type is the derived name.
            if (d == null)
                throw new MsgDataTypeException(GetType().Name);

            Type = d.GetValue(nameof(Type), Type);
            Year = d.GetValue(nameof(Year), Year);
            Status = d.GetValue(nameof(Status), Status);
            Result = d.GetValue(nameof(Result), Result);
            ManagerID = d.GetValue(nameof(ManagerID), ManagerID);
            ManagerName = d.GetValue(nameof(ManagerName), ManagerName);
            JobClassification = d.GetValue(nameof(JobClassification), JobClassification);
            JobStatus = d.GetValue(nameof(JobStatus), JobStatus);
            EvaluationDate = d.GetValue(nameof(EvaluationDate), EvaluationDate);
            DueDate = d.GetValue(nameof(DueDate), DueDate);
            NextDate = d.GetValue(nameof(NextDate), NextDate);
            Notes = d.GetValue(nameof(Notes), Notes);
            Timestamp = d.GetValue(nameof(Timestamp), Timestamp);
            UserID = d.GetValue(nameof(UserID), UserID);
            Evaluator = d.GetValue(nameof(Evaluator), Evaluator);

            var arr = d.GetArray("EventArray");
            // Without an "EventArray" the list stays empty. Events keep their array order.
            if (arr != null)
            {
                foreach (MsgData msg in arr)
                {
                    var eval = new EvaluationEvent();
                    eval.MsgDecode(msg);
                    Events.Add(eval);
                }
            }
            // Reads Timestamp and UserID a second time from the same keys read above.
            Timestamp = d.GetValue(nameof(Timestamp), Timestamp);
            UserID = d.GetValue(nameof(UserID), UserID);
        }
    }
}
