/*
 * Extends Person with contact fields such as Name, Relationship and a record ID, plus a map of
 * changed field names to values, and nests the Person encoding under the "Base" key of its own
 * message. The Address, Phone, CellPhone and EmailAddress properties look up an entry of a given
 * Type in the inherited collections and create one if none exists. Merely reading one of them can
 * therefore add an empty entry.
 */
using Analytic.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Analytic.Schools
{
    public class EmployeeContact : Person, IMsgEncodable
    {
        public int RecID { get; set; }
        public string Name { get; set; } = "";
        public string Relationship { get; set; } = "";
        public string BirthDateFindString { get; set; } = "";
        /// <summary>
        /// Get-only, so the same dictionary instance lasts for the object's lifetime. Clear and
        /// MsgDecode empty it in place.
        /// </summary>
        public Dictionary<string, string> ChangedFields { get; } = new Dictionary<string, string>();
        public Address Address
        {
            get
            {
                var a = Addresses.FirstOrDefault(x => x.Type == nameof(Address));
                if (a == null)
                {
                    a = new Address() { Type = nameof(Address) };
                    Addresses.Add(a);
                }
                return a;

            }
        }
        public PhoneNumber Phone
        {
            get
            {
                var a = PhoneNumbers.FirstOrDefault(x => x.Type == nameof(Phone));
                if (a == null)
                {
                    a = new PhoneNumber() { Type = nameof(Phone) };
                    PhoneNumbers.Add(a);
                }
                return a;

            }
        }
        /// <summary>
        /// Looks for Type "Mobile", while Phone looks for Type "Phone", so the two properties never
        /// return the same entry.
        /// </summary>
        public PhoneNumber CellPhone
        {
            get
            {
                var a = PhoneNumbers.FirstOrDefault(x => x.Type == "Mobile");
                if (a == null)
                {
                    a = new PhoneNumber() { Type = "Mobile" };
                    PhoneNumbers.Add(a);
                }
                return a;
            }
        }
        public EmailAddress EmailAddress
        {
            get
            {
                var a = EmailAddresses.FirstOrDefault(x => x.Type == nameof(EmailAddress));
                if (a == null)
                {
                    a = new EmailAddress() { Type = nameof(EmailAddress) };
                    EmailAddresses.Add(a);
                }
                return a;
            }
        }
        public EmployeeContact()
        {
            Clear();
        }

        public override void Clear()
        {
            // Person's reset runs first, then the fields added here are reset.
            base.Clear();
            Name = "";
            Relationship = "";
            BirthDateFindString = "";
            ChangedFields.Clear();
            RecID = 0;
        }

        /// <summary>
        /// BirthDateFindString is not written, so it is lost on a round trip.
        /// </summary>
        public override MsgData MsgEncode()
        {
            var d = new MsgDataMap();

            d.PutItem("Base", base.MsgEncode());
            d.PutValue(nameof(Name), Name);
            d.PutValue(nameof(Relationship), Relationship);
            d.PutValue(nameof(RecID), RecID);

            var cfa = new MsgDataArray();
            // Each pair becomes a small map with keys "Field" and "Data". For example,
            // Relationship changed to Spouse encodes as one map with Field "Relationship" and Data
            // "Spouse".
            foreach (var kv in ChangedFields)
            {
                var cf = new MsgDataMap();
                cf.PutValue("Field", kv.Key);
                cf.PutValue("Data", kv.Value);
                cfa.AddItem(cf);
            }
            d.PutItem("ChangedFieldsArray", cfa);

            return d;
        }

        public override void MsgDecode(MsgData data)
        {
            Clear();

            var d = data as MsgDataMap;
            if (d == null)
                throw new MsgDataTypeException(GetType().Name);

            // A message without "Base" leaves the Person part as Clear left it.
            if (d.ContainsKey("Base"))
                base.MsgDecode(d.GetItem("Base"));

            Name = d.GetValue(nameof(Name), Name);
            Relationship = d.GetValue(nameof(Relationship), Relationship);
            RecID = d.GetValue(nameof(RecID), RecID);

            var cfa = d.GetArray("ChangedFieldsArray");
            if (cfa != null)
            {
                ChangedFields.Clear();
                // Cast throws InvalidCastException if any array element is not a MsgDataMap.
                foreach (MsgDataMap cf in cfa.Cast<MsgDataMap>())
                {
                    var field = cf.GetString("Field");
                    var data1 = cf.GetString("Data");
                    // Items with an empty field name are skipped, and a repeated field name keeps
                    // the last value read.
                    if (field != "")
                        ChangedFields[field] = data1;
                }
            }
        }
    }
}
