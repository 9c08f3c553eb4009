using Analytic.Engine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytic.Schools
{
    public class Volunteer : Person, IMsgEncodable
    {
        public int VolunteerID { get; set; }

        /// <summary>
        /// This is a "freeform" text string indicating the current status of the volunteer. 
        /// </summary>
        public string Status { get; set; } = "";
        /// <summary>
        /// This is the date that the current finger data was obtained.
        /// </summary>
        public DateTime FingerPrintDate { get; set; }
        /// <summary>
        /// This is also a "freeform" identifier from whatever agency is giving this out.
        /// </summary>
        public string FingerPrintID { get; set; } = "";
        public DateTime FingerPrintDOJDate { get; set; }
        public DateTime FingerPrintFBIDate { get; set; }

        public DateTime DrugTestDate { get; set; }

        public string DrugTestResult { get; set; } = "";

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public VolunteerState State { get; set; }

        /// <summary>
        /// The name of the department supervised. "Office Volunteer" is one such entry.
        /// </summary>
        public string Department { get; set; } = "";

        public Person Contact { get; set; } = new Person();

        /// <summary>
        /// A description of duties performed.
        /// </summary>
        public string Duties { get; set; } = "";

        /// <summary>
        /// A description of duty restrictions; volunteer-imposed. Ex. "Refuses to deal with inmates".
        /// </summary>
        public string Restrictions { get; set; } = "";

        /// <summary>
        /// The volunteer type may be entered as either a "describer" (elementary / high school) or
        /// it may be used for other information ("Student Teacher").
        /// Stored as a string. 
        /// </summary>
        public string Type { get; set; } = "";

        public Address Address
        {
            get
            {
                Address address = Addresses.FirstOrDefault(x => x.Type == "");
                if (address == null)
                {
                    address = new Address() { Type = "" };
                    Addresses.Add(address);
                }

                return address;
            }

            set
            {
                Addresses.RemoveAll(x => x.Type == "");
                Addresses.Add(value);
            }
        }

        public PhoneNumber PhoneNumber
        {
            get
            {
                PhoneNumber number = PhoneNumbers.FirstOrDefault(x => x.Type == "");
                if (number == null)
                {
                    number = new PhoneNumber() { Type = "" };
                    PhoneNumbers.Add(number);
                }

                return number;
            }

            set
            {
                PhoneNumbers.RemoveAll(x => x.Type == "");
                PhoneNumbers.Add(value);
            }
        }
        public EmailAddress EmailAddress
        {
            get
            {
                EmailAddress address = EmailAddresses.FirstOrDefault(x => x.Type == "");
                if (address == null)
                {
                    address = new EmailAddress("", "");
                    EmailAddresses.Add(address);
                }

                return address;
            }

            set
            {
                EmailAddresses.RemoveAll(x => x.Type == "");
                EmailAddresses.Add(value);
            }
        }

        public List<Certification> Certifications { get; set; } = new List<Certification>();
        public List<PhotoData> Photos { get; set; } = new List<PhotoData>();
        public bool DataLoaded { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Volunteer()
        {
            Clear();
        }

        /// <summary>
        /// Return the object to its default state.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            VolunteerID = 0;
            Status = "";
            FingerPrintDate = StandardValues.DefaultDate;
            FingerPrintID = "";
            FingerPrintDOJDate = StandardValues.DefaultDate;
            FingerPrintFBIDate = StandardValues.DefaultDate;
            DrugTestDate = StandardValues.DefaultDate;
            DrugTestResult = "";
            StartDate = StandardValues.DefaultDate;
            EndDate = StandardValues.DefaultMaxDate;
            State = VolunteerState.Active;
            Department = "";
            Contact.Clear();
            Duties = "";
            Restrictions = "";
            Type = "";
            Certifications.Clear();
            Photos.Clear();
            DataLoaded = false;
        }

        #region IMsgEncodable support.

        /// <summary>
        /// Return a MsgData object containing all data required to completely encode this object.
        /// </summary>
        /// <returns>An encoded object.</returns>
        public override MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutItem("Base", base.MsgEncode());
            data.PutValue("VolunteerID", VolunteerID);
            data.PutValue("StartDate", StartDate);
            data.PutValue("EndDate", EndDate);
            data.PutValue("Department", Department);
            data.PutValue("Duties", Duties);
            data.PutValue("VolunteerType", Type);
            data.PutValue("State", EncodeState(State));
            data.PutValue("Status", Status);
            data.PutValue("Restrictions", Restrictions);
            data.PutItem("Contact", Contact.MsgEncode());
            data.PutValue("FingerPrintDate", FingerPrintDate);
            data.PutValue("FingerPrintID", FingerPrintID);
            data.PutValue("FingerPrintDOJDate", FingerPrintDOJDate);
            data.PutValue("FingerPrintFBIDate", FingerPrintFBIDate);
            data.PutValue("DrugTestResult", DrugTestResult);
            data.PutValue("DrugTestDate", DrugTestDate);
            MsgDataArray certificationArray = new MsgDataArray();
            foreach (Certification certification in Certifications)
            {
                certificationArray.AddItem(certification.MsgEncode());
            }
            data.PutItem("CertificationArray", certificationArray);

            data.PutItem("PhotoArray", MsgDataArray.CreateFromObjects(Photos));

            return data;
        }

        public MsgData MsgEncodeGrid(bool fullData)
        {
            MsgDataMap data = new MsgDataMap();
            MsgDataMap baseData = new MsgDataMap();
            data.PutItem("Base", baseData);
            baseData.PutValue("LastName", LastName);
            baseData.PutValue("Firstname", FirstName);
            baseData.PutValue("MiddleName", MiddleName);
            data.PutValue("VolunteerID", VolunteerID);
            data.PutValue("State", State.ToString());
            data.PutValue("Department", Department);
            data.PutValue("VolunteerType", Type);
            data.PutValue("Status", Status);
            return data;
        }

        /// <summary>
        /// Make the current object the same state as the incoming data object.
        /// </summary>
        /// <param name="data">The stored object.</param>
        public override void MsgDecode(MsgData data)
        {
            MsgDataMap encoded = data as MsgDataMap;
            if (encoded == null) throw new MsgDataTypeException(GetType().Name);

            if (encoded.ContainsKey("Base")) base.MsgDecode(encoded.GetItem("Base"));
            VolunteerID = encoded.GetValue("VolunteerID", VolunteerID);
            StartDate = encoded.GetValue("StartDate", StartDate);
            EndDate = encoded.GetValue("EndDate", EndDate);
            Department = encoded.GetValue("Department", Department);
            Duties = encoded.GetValue("Duties", Duties);
            Type = encoded.GetValue("VolunteerType", Type);
            Status = encoded.GetValue("Status", Status);
            Restrictions = encoded.GetValue("Restrictions", Restrictions);
            encoded.DecodeObject("Contact", Contact);
            State = DecodeState(encoded.GetValue("State", ""));
            FingerPrintDate = encoded.GetValue("FingerPrintDate", FingerPrintDate);
            FingerPrintID = encoded.GetValue("FingerPrintID", FingerPrintID);
            FingerPrintDOJDate = encoded.GetValue("FingerPrintDOJDate", FingerPrintDOJDate);
            FingerPrintFBIDate = encoded.GetValue("FingerPrintFBIDate", FingerPrintFBIDate);
            DrugTestDate = encoded.GetValue("DrugTestDate", DrugTestDate);
            DrugTestResult = encoded.GetValue("DrugTestResult", DrugTestResult);
            Certifications.Clear();
            MsgDataArray certificationArray = encoded.GetArray("CertificationArray");
            if (certificationArray != null)
            {
                foreach (MsgData certData in certificationArray)
                {
                    Certification certification = new Certification();
                    certification.MsgDecode(certData);
                    Certifications.Add(certification);
                }
            }

            Photos = encoded.GetArray("PhotoArray")?.DecodeToList<PhotoData>() ?? new List<PhotoData>();
        }

        /// <summary>
        /// Translate from text in one of the stored object formats to the corresponding enume.
        /// </summary>
        /// <param name="state">The stored state.</param>
        /// <returns>The enum that represents the incoming text.</returns>
        public static VolunteerState DecodeState(string state)
        {
            if (state.Length == 0) return VolunteerState.Active;
            if (state.ToLower()[0] == 'i')
                return VolunteerState.Inactive;
            return VolunteerState.Active;
        }

        /// <summary>
        /// Translate the incoming enum into the text that is stored for the state.
        /// </summary>
        /// <param name="state">The enum state variable.</param>
        /// <returns>The stored code that is to be saved in the stored object.</returns>
        public static string EncodeState(VolunteerState state)
        {
            return state.ToString();
        }

        #endregion
    }
}
