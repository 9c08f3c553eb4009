/*
 * Holds the credential lookup lists and converts them to and from a single MsgDataMap. The lists
 * are credentials, authorizations, renewals and subjects, plus string lists of actions, terms and
 * bases. MsgEncode writes each list under its own key, and MsgDecode reads the same keys back, so
 * a key renamed on one side must be renamed on the other. Decoding starts from empty lists, so the
 * result holds only what the map carries.
 */
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Class CredentialTables
    /// </summary>
    public class CredentialTables : IMsgEncodable
    {
        #region Properties

        /// <summary>
        /// Clear and MsgDecode fill these lists in place instead of assigning new ones, so a
        /// reference to a list taken earlier sees the decoded contents.
        /// </summary>
        public List<Credential> Credentials { get; set; } = new List<Credential>();
        public List<CredentialAuthorization> Authorizations { get; set; } = new List<CredentialAuthorization>();
        public List<CredentialRenewal> Renewals { get; set; } = new List<CredentialRenewal>();
        public List<CredentialSubject> Subjects { get; set; } = new List<CredentialSubject>();
        public List<string> Actions { get; set; } = new List<string>();
        public List<string> Terms { get; set; } = new List<string>();
        public List<string> Bases { get; set; } = new List<string>();

        #endregion Properties

        public CredentialTables()
        {
        }

        #region Methods

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            Credentials.Clear();
            Authorizations.Clear();
            Renewals.Clear();
            Subjects.Clear();
            Actions.Clear();
            Bases.Clear();
            Terms.Clear();
        }
        /// <summary>
        /// Initializes an instance of this class from a MsgData instance.
        /// </summary>
        /// <param name="data"></param>
        public void MsgDecode(MsgData data)
        {
            // Clearing runs before the type check, so a non-map argument leaves every list empty
            // when the exception is thrown.
            Clear();
            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(GetType().Name);
            // A missing key leaves the list empty. If GetArray returns null, the ?? fallback adds
            // nothing instead of passing null to AddRange, which would throw
            // ArgumentNullException.
            if (map.ContainsKey("CredentialArray"))
            {
                Credentials.Clear();
                Credentials.AddRange(map.GetArray("CredentialArray")?.DecodeToList<Credential>() ?? new List<Credential>());
            }
            if (map.ContainsKey("AuthorizationArray"))
            {
                Authorizations.Clear();
                Authorizations.AddRange(map.GetArray("AuthorizationArray")?.DecodeToList<CredentialAuthorization>() ?? new List<CredentialAuthorization>());
            }
            // Renewals and subjects are decoded one element at a time through each type's own
            // MsgDecode, which throws MsgDataTypeException on the first element that is not a map;
            // elements added before it stay in the list.
            var array = map.GetArray("RenewalArray");
            if (array != null)
            {
                foreach (MsgData item in array)
                {
                    CredentialRenewal renewal = new CredentialRenewal();
                    renewal.MsgDecode(item);
                    Renewals.Add(renewal);
                }
            }
            array = map.GetArray("SubjectArray");
            if (array != null)
            {
                foreach (MsgData item in array)
                {
                    CredentialSubject subject = new CredentialSubject();
                    subject.MsgDecode(item);
                    Subjects.Add(subject);
                }
            }
            // Absent keys leave these string lists empty.
            if (map.ContainsKey("ActionArray"))
                Actions.MsgDecode(map.GetItem("ActionArray"));
            if (map.ContainsKey("TermArray"))
                Terms.MsgDecode(map.GetItem("TermArray"));
            if (map.ContainsKey("BasisArray"))
                Bases.MsgDecode(map.GetItem("BasisArray"));
        }
        /// <summary>
        /// Encodes the values of this instancce to a mssage data instance.
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            // Every list is written even when empty, so a decoded copy finds all seven keys
            // present.
            var map = new MsgDataMap();
            map.PutItem("CredentialArray", MsgDataArray.CreateFromObjects(Credentials));
            map.PutItem("AuthorizationArray", MsgDataArray.CreateFromObjects(Authorizations));
            map.PutItem("RenewalArray", MsgDataArray.CreateFromObjects(Renewals));
            map.PutItem("SubjectArray", MsgDataArray.CreateFromObjects(Subjects));
            map.PutItem("ActionArray", Actions.MsgEncode());
            map.PutItem("BasisArray", Bases.MsgEncode());
            map.PutItem("TermArray", Terms.MsgEncode());
            return map;
        }
        #endregion Methods
    }

}
