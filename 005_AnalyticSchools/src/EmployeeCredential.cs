/*
 * Holds one credential record for an employee, with its codes, descriptive text, three dates and
 * two nested lists of authorizations and renewals, and converts it to and from a MsgDataMap.
 * MsgEncode writes the scalar fields, then the two lists as arrays of each entry's own encoding,
 * then Timestamp and UserID. MsgDecode reads the same keys after Clear and rebuilds each list item
 * by decoding it into a new object. The date find strings are never encoded.
 */
using Analytic.Engine;
using System;
using System.Collections.Generic;

namespace Analytic.Schools
{
    public class EmployeeCredential : IMsgEncodable
    {
        public string DataSource { get; set; } = "";
        public string DocumentID { get; set; } = "";
        public string Category { get; set; } = "";
        public int CredID { get; set; }
        public string CredentialCode { get; set; } = "";
        public string Title { get; set; } = "";
        public string Action { get; set; } = "";
        public string Term { get; set; } = "";
        public string Basis { get; set; } = "";
        public string Grades { get; set; } = "";
        public string TCRequirement { get; set; } = "";
        public DateTime IssueDate { get; set; }
        /// <summary>
        /// Cleared to DefaultMaxDate, whereas IssueDate and OriginalDate are cleared to
        /// DefaultDate.
        /// </summary>
        public DateTime ExpireDate { get; set; }
        public DateTime OriginalDate { get; set; }
        public string IssueDateFindString { get; set; } = "";
        public string ExpireDateFindString { get; set; } = "";
        public string OriginalDateFindString { get; set; } = "";
        /// <summary>
        /// Created by the initializer and never replaced inside this class. Clear and MsgDecode
        /// empty and refill the same list instances that callers may hold references to.
        /// </summary>
        public List<CredentialAuthorization> Authorizations { get; set; } = new List<CredentialAuthorization>();
        public List<CredentialRenewal> Renewals { get; set; } = new List<CredentialRenewal>();
        public DateTime Timestamp { get; set; }
        public string UserID { get; set; } = "";

        /// <summary>
        /// Property initializers run before this body, so both lists exist when Clear empties them.
        /// A derived class's override of Clear runs here, before the derived constructor body.
        /// </summary>
        public EmployeeCredential()
        {
            Clear();
        }

        /// <summary>
        /// Virtual, so derived types can extend the reset. The call inside MsgDecode also goes
        /// through virtual dispatch.
        /// </summary>
        public virtual void Clear()
        {
            DataSource = "";
            DocumentID = "";
            Category = "";
            CredID = 0;
            CredentialCode = "";
            Title = "";
            Action = "";
            Term = "";
            Basis = "";
            Grades = "";
            TCRequirement = "";
            IssueDate = StandardValues.DefaultDate;
            ExpireDate = StandardValues.DefaultMaxDate;
            OriginalDate = StandardValues.DefaultDate;
            IssueDateFindString = "";
            ExpireDateFindString = "";
            OriginalDateFindString = "";
            Authorizations.Clear();
            Renewals.Clear();
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
        }

        public MsgData MsgEncode()
        {
            var d = new MsgDataMap();

            // "DataSource" is a literal string rather than nameof but matches the property name.
            // MsgDecode reads the same literal.
            d.PutValue("DataSource", DataSource);
            d.PutValue(nameof(DocumentID), DocumentID);
            d.PutValue(nameof(Category), Category);
            d.PutValue(nameof(CredID), CredID);
            d.PutValue(nameof(CredentialCode), CredentialCode);
            d.PutValue(nameof(Title), Title);
            d.PutValue(nameof(Action), Action);
            d.PutValue(nameof(Term), Term);
            d.PutValue(nameof(Basis), Basis);
            d.PutValue(nameof(Grades), Grades);
            d.PutValue(nameof(TCRequirement), TCRequirement);
            d.PutValue(nameof(IssueDate), IssueDate);
            d.PutValue(nameof(ExpireDate), ExpireDate);
            d.PutValue(nameof(OriginalDate), OriginalDate);

            // An empty list still writes an empty array, so "AuthorizationArray" and
            // "RenewalArray" are present in every encoded message.
            var arr = new MsgDataArray();
            foreach (var a in Authorizations)
                arr.AddItem(a.MsgEncode());
            d.PutItem("AuthorizationArray", arr);

            var renewals = new MsgDataArray();
            foreach (var r in Renewals)
                renewals.AddItem(r.MsgEncode());
            d.PutItem("RenewalArray", renewals);

            d.PutValue(nameof(Timestamp), Timestamp);
            d.PutValue(nameof(UserID), UserID);

            return d;
        }

        public void MsgDecode(MsgData data)
        {
            // Clearing first empties both lists, so a second decode does not append to the entries
            // from an earlier one.
            Clear();

            var d = data as MsgDataMap;
            if (d == null)
                throw new MsgDataTypeException(GetType().Name);

            DataSource = d.GetValue("DataSource", DataSource);
            DocumentID = d.GetValue(nameof(DocumentID), DocumentID);
            Category = d.GetValue(nameof(Category), Category);
            CredID = d.GetValue(nameof(CredID), CredID);
            CredentialCode = d.GetValue(nameof(CredentialCode), CredentialCode);
            Title = d.GetValue(nameof(Title), Title);
            Action = d.GetValue(nameof(Action), Action);
            Term = d.GetValue(nameof(Term), Term);
            Basis = d.GetValue(nameof(Basis), Basis);
            Grades = d.GetValue(nameof(Grades), Grades);
            TCRequirement = d.GetValue(nameof(TCRequirement), TCRequirement);
            IssueDate = d.GetValue(nameof(IssueDate), IssueDate);
            ExpireDate = d.GetValue(nameof(ExpireDate), ExpireDate);
            OriginalDate = d.GetValue(nameof(OriginalDate), OriginalDate);

            var arr = d.GetArray("AuthorizationArray");
            // A missing array leaves the list empty. Items keep their array order.
            if (arr != null)
            {
                foreach (MsgData msg in arr)
                {
                    // Each item decodes into a fresh CredentialAuthorization, so list entries are
                    // not shared with the message.
                    var a = new CredentialAuthorization();
                    a.MsgDecode(msg);
                    Authorizations.Add(a);
                }
            }

            arr = d.GetArray("RenewalArray");
            if (arr != null)
            {
                foreach (MsgData msg in arr)
                {
                    var r = new CredentialRenewal();
                    r.MsgDecode(msg);
                    Renewals.Add(r);
                }
            }

            Timestamp = d.GetValue(nameof(Timestamp), Timestamp);
            UserID = d.GetValue(nameof(UserID), UserID);
        }
    }
}
