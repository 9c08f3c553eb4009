/*  Person */

using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Holds one person's name and identity fields plus typed lists of addresses, phone numbers and
    /// email addresses, and converts them to and from a MsgDataMap.
    /// </summary>
    public class Person : IMsgEncodable
    {
        //-----------------
        public int PersonID { get; set; }

        public string LastName { get; set; } = "";

        public string FirstName { get; set; } = "";

        public string MiddleName { get; set; } = "";

        public string Suffix { get; set; } = "";

        public string Ssn { get; set; } = "";

        public DateTime Birthdate { get; set; } = StandardValues.DefaultDate;

        public DateTime MarriageDate { get; set; } = StandardValues.DefaultDate;

        public string Gender { get; set; } = "";

        public string SexualOrientation { get; set; } = "";

        public string MaritalStatus { get; set; } = "";

        public string Notes { get; set; } = "";

        public List<Address> Addresses { get; set; } = new List<Address>();

        public List<PhoneNumber> PhoneNumbers { get; set; } = new List<PhoneNumber>();

        public List<EmailAddress> EmailAddresses { get; set; } = new List<EmailAddress>();

        public string UserID { get; set; } = "";

        public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;

        /// <summary>
        /// Joins the names as last name, a comma and space, then first name. The middle name
        /// follows after a space only when it is not "". For example, L, F and M give "L, F M", and
        /// an empty middle name gives "L, F". Suffix is not included.
        /// </summary>
        public string FullName { get { return LastName + ", " + FirstName + (MiddleName == "" ? "" : " " + MiddleName); } }

        //-----------------
        public virtual void Clear()
        {
            // Resets fields to the same values the property initializers use. The three lists are
            // emptied in place rather than replaced, so any caller holding a reference to them
            // sees them empty.
            PersonID = 0;
            LastName = "";
            FirstName = "";
            MiddleName = "";
            Suffix = "";
            Ssn = "";
            Birthdate = StandardValues.DefaultDate;
            MarriageDate = StandardValues.DefaultDate;
            Gender = "";
            SexualOrientation = "";
            MaritalStatus = "";
            Notes = "";
            Addresses.Clear();
            PhoneNumbers.Clear();
            EmailAddresses.Clear();
            UserID = "";
            Timestamp = StandardValues.DefaultDate;
        }

        /// <summary>
        /// Overlays values from a MsgDataMap onto this object without calling Clear first, and each
        /// GetValue call receives the field's current value as its second argument. If data is null
        /// or not a MsgDataMap, the `as` yields null and a MsgDataTypeException naming the runtime
        /// type is thrown.
        /// </summary>
        public virtual void MsgDecode(MsgData data)
        {
            MsgDataMap mapData = data as MsgDataMap ?? throw new MsgDataTypeException(GetType().Name);
            PersonID = mapData.GetValue("PersonID", PersonID);
            LastName = mapData.GetValue("LastName", LastName);
            FirstName = mapData.GetValue("FirstName", FirstName);
            MiddleName = mapData.GetValue("MiddleName", MiddleName);
            Suffix = mapData.GetValue("Suffix", Suffix);
            // Some wire keys differ from the property names: Ssn is read from "SSN" and Birthdate
            // from "BirthDate". MsgEncode writes the same spellings, so both methods must change
            // together.
            Ssn = mapData.GetValue("SSN", Ssn);
            Birthdate = mapData.GetValue("BirthDate", Birthdate);
            MarriageDate = mapData.GetValue("MarriageDate", MarriageDate);
            Gender = mapData.GetValue("Gender", Gender);
            SexualOrientation = mapData.GetValue("SexualOrientation", SexualOrientation);
            MaritalStatus = mapData.GetValue("MaritalStatus", MaritalStatus);
            Notes = mapData.GetValue("Notes", Notes);
            // A list is replaced only when its key is present. If the key exists but GetArray
            // yields null, an empty list is set. If the key is absent, the existing list and its
            // items are kept.
            if (mapData.ContainsKey("AddressArray"))
                Addresses = mapData.GetArray("AddressArray")?.DecodeToList<Address>() ?? new List<Address>();
            if (mapData.ContainsKey("PhoneNumberArray"))
                PhoneNumbers = mapData.GetArray("PhoneNumberArray")?.DecodeToList<PhoneNumber>() ?? new List<PhoneNumber>();
            if (mapData.ContainsKey("EmailAddressArray"))
                EmailAddresses = mapData.GetArray("EmailAddressArray")?.DecodeToList<EmailAddress>() ?? new List<EmailAddress>();
            UserID = mapData.GetValue("UserID", UserID);
            Timestamp = mapData.GetValue("Timestamp", Timestamp);
        }

        /// <summary>
        /// Builds a new MsgDataMap with one entry per stored field. FullName is derived, so it is
        /// not written.
        /// </summary>
        public virtual MsgData MsgEncode()
        {
            MsgDataMap mapData = new MsgDataMap();
            mapData.PutValue("PersonID", PersonID);
            mapData.PutValue("LastName", LastName);
            mapData.PutValue("FirstName", FirstName);
            mapData.PutValue("MiddleName", MiddleName);
            mapData.PutValue("Suffix", Suffix);
            mapData.PutValue("Notes", Notes);
            mapData.PutValue("UserID", UserID);
            mapData.PutValue("Timestamp", Timestamp);
            mapData.PutValue("SSN", Ssn);
            mapData.PutValue("BirthDate", Birthdate);
            mapData.PutValue("MarriageDate", MarriageDate);
            mapData.PutValue("Gender", Gender);
            mapData.PutValue("SexualOrientation", SexualOrientation);
            mapData.PutValue("MaritalStatus", MaritalStatus);
            // All three lists are written even when empty, so the key is always present in the
            // output.
            mapData.PutItem("AddressArray", MsgDataArray.CreateFromObjects(Addresses));
            mapData.PutItem("PhoneNumberArray", MsgDataArray.CreateFromObjects(PhoneNumbers));
            mapData.PutItem("EmailAddressArray", MsgDataArray.CreateFromObjects(EmailAddresses));
            return mapData;
        }

        //-------------
        public Address GetAddress(string type, bool createIfNotFound = false)
        {
            // Matches Type with string ==, which is ordinal and case-sensitive. If several
            // addresses share a type, only the first is ever returned.
            Address a = Addresses.FirstOrDefault(x => x.Type == type);
            if (a == null)
            {
                // When nothing matches, returns null unless createIfNotFound is true. In that case
                // it appends a new Address carrying only the Type and returns it, so the caller's
                // later edits land inside Addresses.
                if (createIfNotFound == false)
                    return null;
                a = new Address { Type = type };
                Addresses.Add(a);
            }
            return a;
        }

        /// <summary>
        /// Same find-or-create rule as GetAddress; a created entry has an empty Value.
        /// </summary>
        public PhoneNumber GetPhoneNumber(string type, bool createIfNotFound = false)
        {
            PhoneNumber pn = PhoneNumbers.FirstOrDefault(x => x.Type == type);
            if (pn == null)
            {
                if (createIfNotFound == false)
                    return null;
                pn = new PhoneNumber(type, "");
                PhoneNumbers.Add(pn);
            }
            return pn;
        }

        /// <summary>
        /// Same find-or-create rule as GetAddress; a created entry has an empty address string.
        /// </summary>
        public EmailAddress GetEmailAddress(string type, bool createIfNotFound = false)
        {
            EmailAddress email = EmailAddresses.FirstOrDefault(x => x.Type == type);
            if (email == null)
            {
                if (createIfNotFound == false)
                    return null;
                email = new EmailAddress(type, "");
                EmailAddresses.Add(email);
            }
            return email;
        }

        /// <summary>
        /// Returns the Value of the first phone number of this type, or "" when there is none or
        /// its Value is null. Unlike GetPhoneNumber, it never adds an entry.
        /// </summary>
        public string GetPhoneNumberValue(string type)
        {
            return PhoneNumbers.FirstOrDefault(x => x.Type == type)?.Value ?? "";
        }

        /// <summary>
        /// Returns the Address of the first email of this type, or "" when none matches or it is
        /// null. It never adds an entry.
        /// </summary>
        public string GetEmailAddressValue(string type)
        {
            return EmailAddresses.FirstOrDefault(x => x.Type == type)?.Address ?? "";
        }
    }
}
