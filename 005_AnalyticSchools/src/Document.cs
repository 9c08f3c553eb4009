/*
 * A document record with identity, type, processing and completion states, timestamps, an action
 * history and attached DocumentData, round-tripped through a MsgDataMap. Enums are written as
 * their names and parsed back with Enum.TryParse, falling back to None when a name is missing or
 * unrecognised. Actions travel as an array of DocumentAction maps, and DocumentData is nested
 * under "Data" and decoded into the existing instance. Clear is virtual and is called by the
 * constructor and at the start of MsgDecode, so subclasses that extend Clear are reset in both
 * places.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Document : IMsgEncodable
    {
        //Lookups
        public enum ProcessStates { None, Processing, Complete, Frozen, Expired, Archived, Deleted, Declined }
        public enum CompletionStates { None, Incomplete, Complete }

        public int ID { get; set; } = 0;
        public string Client { get; set; } = "";
        public string UserID { get; set; } = "";
        public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;
        /// <summary>
        /// Clear does not touch this property, but MsgDecode always sets it, to None when the key
        /// is missing or unparseable.
        /// </summary>
        public DocumentType DocumentType { get; set; }
        public bool IsGenerated { get; set; } = false; 
        public ProcessStates Status { get; set; } = ProcessStates.None;
        /// <summary>
        /// The constructor's Clear overwrites this initializer with None, so a new Document starts
        /// at None, not Incomplete.
        /// </summary>
        public CompletionStates CompletionStatus { get; set; } = CompletionStates.Incomplete;
        /// <summary>
        /// Clear does not reset this timestamp or EmployeeActionTimestamp, so decoding a map that
        /// lacks them keeps whatever the object held before.
        /// </summary>
        public DateTime ViewedTimestamp { get; set; } = StandardValues.DefaultDate;
        public DateTime EmployeeActionTimestamp { get; set; } = StandardValues.DefaultDate;
        public List<DocumentAction> Actions { get; set; } = new List<DocumentAction>();
        public DocumentData DocumentData { get; set; } = new DocumentData();

        public Document() { Clear(); }
        public virtual void Clear()
        {
            ID = 0;
            Client = "";
            UserID = "";
            Timestamp = StandardValues.DefaultDate;
            IsGenerated = false;
            Status = ProcessStates.None;
            CompletionStatus = CompletionStates.None;
            Actions.Clear();
            DocumentData.Clear();
        }
        public virtual MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutValue("ID", ID);
            data.PutValue("Client", Client);
            data.PutValue("UserID", UserID);
            data.PutValue("Timestamp", Timestamp);
            // Names rather than numbers are stored, so renaming an enum member makes older data
            // fall back to None on decode.
            data.PutValue("DocumentType", DocumentType.ToString());
            data.PutValue("IsGenerated", IsGenerated);
            data.PutValue("Status", Status.ToString());
            data.PutValue("CompletionStatus", CompletionStatus.ToString());
            data.PutValue("ViewedTimestamp", ViewedTimestamp);
            data.PutValue("EmployeeActionTimestamp", EmployeeActionTimestamp);
            data.PutItem("ActionArray", MsgDataArray.CreateFromObjects(Actions));
            data.PutItem("Data", DocumentData);
            return data;
        }
        public virtual void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap dataMap)) throw new MsgDataTypeException(GetType().Name);
            ID = dataMap.GetValue("ID", ID);
            Client = dataMap.GetValue("Client", Client);
            UserID = dataMap.GetValue("UserID", UserID);
            Timestamp = dataMap.GetValue("Timestamp", Timestamp);
            // The empty-string default fails TryParse and gives None; Enum.TryParse also accepts
            // numeric text such as "3", which maps to the member with that value.
            if (Enum.TryParse<DocumentType>(dataMap.GetValue("DocumentType", ""), out DocumentType dt)) DocumentType = dt;
            else DocumentType = DocumentType.None;
            IsGenerated = dataMap.GetValue("IsGenerated", IsGenerated);
            if (Enum.TryParse(dataMap.GetValue("CompletionStatus", ""), out CompletionStates cs)) CompletionStatus = cs;
            else CompletionStatus = CompletionStates.None;
            if (Enum.TryParse(dataMap.GetValue("Status", ""), out ProcessStates ps)) Status = ps;
            else Status = ProcessStates.None;
            ViewedTimestamp = dataMap.GetValue("ViewedTimestamp", ViewedTimestamp);
            EmployeeActionTimestamp = dataMap.GetValue("EmployeeActionTimestamp", EmployeeActionTimestamp);
            // Replaces the list with a new one, so a missing array gives an empty list and earlier
            // references to Actions are not updated.
            Actions = dataMap.GetArray("ActionArray")?.DecodeToList<DocumentAction>() ?? new List<DocumentAction>();
            // Decodes into the existing DocumentData instance, which Clear has already emptied.
            dataMap.DecodeObject("Data", DocumentData);
        }
    }
}
