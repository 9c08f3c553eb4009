/*
 * Holds one document assigned to an employee, with its view, signature and decline state, and
 * converts it to and from a MsgDataMap. Every property is encoded under its own name.
 * ActionRequired travels as the enum's name string and is parsed back on decode.
 */
using Analytic.Engine;
using System;

namespace Analytic.Schools
{
    public class EmployeeDocument : IMsgEncodable
    {
        public int ID { get; set; }
        public int EmpID { get; set; }
        public int ManagerEmpID { get; set; }
        public string Title { get; set; } = "";
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// IsViewed and ViewedTimestamp are stored independently, and nothing here keeps them in
        /// step.
        /// </summary>
        public bool IsViewed { get; set; }
        public DateTime ViewedTimestamp { get; set; }
        public int DocumentID { get; set; }
        public string ExtraData { get; set; } = "";
        public DocumentParticipantAction ActionRequired { get; set; }
        public DateTime SignatureTimestamp { get; set; }
        public bool IsDeclined { get; set; }

        public EmployeeDocument()
        {
            Clear();
        }

        /// <summary>
        /// Sets all dates to DefaultDate and ActionRequired to None. MsgDecode relies on this as
        /// its starting state.
        /// </summary>
        public void Clear()
        {
            ID = 0;
            EmpID = 0;
            ManagerEmpID = 0;
            Title = "";
            Timestamp = StandardValues.DefaultDate;
            IsViewed = false;
            ViewedTimestamp = StandardValues.DefaultDate;
            DocumentID = 0;
            ExtraData = "";
            ActionRequired = DocumentParticipantAction.None;
            SignatureTimestamp = StandardValues.DefaultDate;
            IsDeclined = false;
        }

        public void MsgDecode(MsgData data)
        {
            // Resetting first means a failed ActionRequired parse below leaves None, not a value
            // from before the call.
            Clear();

            var dm = data as MsgDataMap;
            if (dm == null)
                throw new MsgDataTypeException(GetType().Name);

            ID = dm.GetValue(nameof(ID), ID);
            EmpID = dm.GetValue(nameof(EmpID), EmpID);
            ManagerEmpID = dm.GetValue(nameof(ManagerEmpID), ManagerEmpID);
            Title = dm.GetValue(nameof(Title), Title);
            Timestamp = dm.GetValue(nameof(Timestamp), Timestamp);
            ViewedTimestamp = dm.GetValue(nameof(ViewedTimestamp), ViewedTimestamp);
            IsViewed = dm.GetValue(nameof(IsViewed), IsViewed);
            DocumentID = dm.GetValue(nameof(DocumentID), DocumentID);
            ExtraData = dm.GetValue(nameof(ExtraData), ExtraData);
            // An absent key yields "", which TryParse rejects, so ActionRequired stays None.
            // Numeric strings such as "3" also parse even when no member has that value, and name
            // matching is case-sensitive.
            if (Enum.TryParse(dm.GetValue(nameof(ActionRequired), ""), out DocumentParticipantAction dpa))
                ActionRequired = dpa;
            SignatureTimestamp = dm.GetValue(nameof(SignatureTimestamp), SignatureTimestamp);
            IsDeclined = dm.GetValue(nameof(IsDeclined), IsDeclined);
        }

        public MsgData MsgEncode()
        {
            var dm = new MsgDataMap();

            dm.PutValue(nameof(ID), ID);
            dm.PutValue(nameof(EmpID), EmpID);
            dm.PutValue(nameof(ManagerEmpID), ManagerEmpID);
            dm.PutValue(nameof(Title), Title);
            dm.PutValue(nameof(Timestamp), Timestamp);
            dm.PutValue(nameof(ViewedTimestamp), ViewedTimestamp);
            dm.PutValue(nameof(IsViewed), IsViewed);
            dm.PutValue(nameof(DocumentID), DocumentID);
            dm.PutValue(nameof(ExtraData), ExtraData);
            // Written as the member name, so None becomes "None", which is the form the TryParse
            // in MsgDecode expects.
            dm.PutValue(nameof(ActionRequired), ActionRequired.ToString());
            dm.PutValue(nameof(SignatureTimestamp), SignatureTimestamp);
            dm.PutValue(nameof(IsDeclined), IsDeclined);

            return dm;
        }
    }
}
