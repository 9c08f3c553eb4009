/*
 * Keeps one certification record: a type, a receive date, a number of months until it is due, and
 * the due date derived from those two. Setting ReceiveDate or MonthsDue through their properties
 * recomputes DueDate, while Clear and MsgDecode write the backing fields directly so a stored
 * DueDate stays as given. The find strings travel with copies but are not encoded.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Certification : IMsgEncodable
    {
        DateTime m_receiveDate = StandardValues.DefaultDate;
        int      m_monthsDue = 0;
        public string Type { get; set; } = "";
        public DateTime ReceiveDate
        {
            get { return m_receiveDate; }
            set
            {
                m_receiveDate = value;
                // DueDate is receive date plus MonthsDue months; with MonthsDue 12 it falls one
                // year after receipt. Either setter recomputes it, so the order of the two
                // assignments does not change the result.
                DueDate = m_receiveDate.AddMonths(m_monthsDue);
            }
        }
        public int MonthsDue
        {
            get { return m_monthsDue; }
            set
            {
                m_monthsDue = value;
                DueDate = m_receiveDate.AddMonths(m_monthsDue);
            }
        }
        /// <summary>
        /// It is settable on its own, so it can disagree with ReceiveDate plus MonthsDue until one
        /// of those two setters runs again.
        /// </summary>
        public DateTime DueDate { get; set; }
        public string Notes { get; set; } = "";
        public string Result { get; set; } = "";
        public DateTime Timestamp { get; set; }
        public string UserID { get; set; } = "";

        // Values for "find" functionality
        public string MonthsDueFindString { get; set; } = "";
        public string ReceiveDateFindString { get; set; } = "";
        public string DueDateFindString { get; set; } = "";

        public Certification()
        {
            Clear();
        }

        // Copy constructor
        public Certification(Certification certification)
        {
            Clear();

            Type = certification.Type;
            ReceiveDate = certification.ReceiveDate;
            MonthsDue = certification.MonthsDue;
            // Copied after ReceiveDate and MonthsDue, whose setters have just recomputed it, so
            // the source's DueDate wins even when it does not equal receive date plus months.
            DueDate = certification.DueDate;
            Notes = certification.Notes;
            Result = certification.Result;
            Timestamp = certification.Timestamp;
            UserID = certification.UserID;
            MonthsDueFindString = certification.MonthsDueFindString;
            ReceiveDateFindString = certification.ReceiveDateFindString;
            DueDateFindString = certification.DueDateFindString;
        }
        
        public virtual void Clear()
        {
            Type = "";
            // Writing the backing fields here skips the setters' DueDate recalculation; DueDate is
            // reset on its own next.
            m_receiveDate = StandardValues.DefaultDate;
            m_monthsDue = 0;
            DueDate = StandardValues.DefaultDate;
            Notes = "";
            Result = "";
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
            MonthsDueFindString = "";
            ReceiveDateFindString = "";
            DueDateFindString = "";
        }

        // This method necessary by IMsgEncodable
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("Type", Type);
            map.PutValue("ReceiveDate", m_receiveDate);
            map.PutValue("MonthsDue", m_monthsDue);
            map.PutValue("DueDate", DueDate);
            map.PutValue("Notes", Notes);
            map.PutValue("Result", Result);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);

            return map;
        }

        // This method necessary by IMsgEncodable
        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap map = data as MsgDataMap;

            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            Type = map.GetValue("Type", Type);
            // Decoding into the backing fields keeps the decoded DueDate instead of replacing it
            // with ReceiveDate plus MonthsDue.
            m_receiveDate = map.GetValue("ReceiveDate", m_receiveDate);
            m_monthsDue = map.GetValue("MonthsDue", m_monthsDue);
            DueDate = map.GetValue("DueDate", DueDate);
            Notes = map.GetValue("Notes", Notes);
            Result = map.GetValue("Result", Result);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
        }
    }
}
