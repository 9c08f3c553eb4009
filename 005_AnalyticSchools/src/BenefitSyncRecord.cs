/*
 * Holds one employee's benefit data twice, as plain fields and as matching Analytic-prefixed
 * fields, so the two sets can be compared side by side. It covers name, bargaining group, and the
 * medical, dental and vision plan with its tier. Read-only properties work out the name, employee
 * and tier mismatches on each read. The three plan mismatch flags are stored values set from
 * outside. Clear, MsgEncode and MsgDecode all cover the same stored properties under their own
 * property names, and none of the computed properties is encoded.
 */
using System;

using Analytic.Engine;

namespace Analytic.Schools
{
    public class BenefitSyncRecord : IMsgEncodable
    {
        /// <summary>
        /// An ID of zero or below makes IsMismatchedEmp true; Clear resets it to 0, so a cleared or
        /// freshly built record counts as a mismatched employee until a positive ID is set.
        /// </summary>
        public int          EmpID { get; set; }
        /// <summary>
        /// Nothing in this class derives these three flags from Medical, AnalyticMedical and the
        /// rest, unlike the tier mismatches below, so whoever fills the record must set them; they
        /// are encoded and decoded like the string fields.
        /// </summary>
        public bool         IsMedicalMismatch { get; set; }
        public bool         IsDentalMismatch { get; set; }
        public bool         IsVisionMismatch { get; set; }

        public string BargainingGroup { get; set; } = "";
        public string LastName { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string AnalyticLastName { get; set; } = "";
        public string AnalyticFirstName { get; set; } = "";
        public string Medical { get; set; } = "";
        public string AnalyticMedical { get; set; } = "";
        public string MedicalTier { get; set; } = "";
        /// <summary>
        /// The Orig tier values are cleared and encoded with the rest, but none of the tier
        /// mismatch properties reads them; only the plain and Analytic tiers are compared.
        /// </summary>
        public string OrigMedicalTier { get; set; } = "";
        public string AnalyticMedicalTier { get; set; } = "";
        public string Dental { get; set; } = "";
        public string AnalyticDental { get; set; } = "";
        public string DentalTier { get; set; } = "";
        public string OrigDentalTier { get; set; } = "";
        public string AnalyticDentalTier { get; set; } = "";
        public string Vision { get; set; } = "";
        public string AnalyticVision { get; set; } = "";
        public string VisionTier { get; set; } = "";
        public string OrigVisionTier { get; set; } = "";
        public string AnalyticVisionTier { get; set; } = "";

        /// <summary>
        /// Yields "Last, First", or an empty string only when both parts are empty; with just a
        /// first name "Ann" it yields ", Ann", which keeps the comma in the name comparison.
        /// </summary>
        public string FullName
        {
            get
            {
                if (LastName.Length == 0 && FirstName.Length == 0)
                    return "";

                return LastName + ", " + FirstName;
            }
        }
        public string AnalyticFullName
        {
            get
            {
                if (AnalyticLastName.Length == 0 && AnalyticFirstName.Length == 0)
                    return "";

                return AnalyticLastName + ", " + AnalyticFirstName;
            }
        }



        public bool IsMismatchedEmp { get { return (EmpID <= 0); } }

        /// <summary>
        /// Both full names lose every hyphen and space and are then compared ignoring case. For
        /// example "A-B, C" becomes "AB,C" and "a b, c" becomes "ab,c", which match, so this is
        /// false. The comma from FullName is not stripped, so a record with one side empty and the
        /// other filled always reports a mismatch.
        /// </summary>
        public bool IsNameMismatch
        {
            get
            {
                return (String.Compare(FullName.Replace("-", "").Replace(" ", ""), AnalyticFullName.Replace("-", "").Replace(" ", ""), true) != 0);
            }
        }

        /// <summary>
        /// Unlike the name test, these use plain string equality, so a tier differing only by case
        /// or surrounding spaces counts as a mismatch.
        /// </summary>
        public bool IsMedicalTierMismatch { get { return (MedicalTier != AnalyticMedicalTier); } }
        public bool IsDentalTierMismatch { get { return (DentalTier != AnalyticDentalTier); } }
        public bool IsVisionTierMismatch { get { return (VisionTier != AnalyticVisionTier); } }


        public void Clear()
        {
            EmpID = 0;
            BargainingGroup = "";
            LastName = "";
            FirstName = "";
            AnalyticLastName = "";
            AnalyticFirstName = "";
            Medical = "";
            AnalyticMedical = "";
            MedicalTier = "";
            OrigMedicalTier = "";
            AnalyticMedicalTier = "";
            Dental = "";
            AnalyticDental = "";
            DentalTier = "";
            OrigDentalTier = "";
            AnalyticDentalTier = "";
            Vision = "";
            AnalyticVision = "";
            VisionTier = "";
            OrigVisionTier = "";
            AnalyticVisionTier = "";
            IsMedicalMismatch = false;
            IsDentalMismatch = false;
            IsVisionMismatch = false;
        }

        /// <summary>
        /// The keys are the property names and must stay in step with the ones MsgDecode reads, or
        /// values are lost on a round trip.
        /// </summary>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("EmpID", EmpID);
            map.PutValue("LastName", LastName);
            map.PutValue("FirstName", FirstName);
            map.PutValue("AnalyticLastName", AnalyticLastName);
            map.PutValue("AnalyticFirstName", AnalyticFirstName);
            map.PutValue("BargainingGroup", BargainingGroup);
            map.PutValue("Medical", Medical);
            map.PutValue("AnalyticMedical", AnalyticMedical);
            map.PutValue("MedicalTier", MedicalTier);
            map.PutValue("OrigMedicalTier", OrigMedicalTier);
            map.PutValue("AnalyticMedicalTier", AnalyticMedicalTier);
            map.PutValue("Dental", Dental);
            map.PutValue("AnalyticDental", AnalyticDental);
            map.PutValue("DentalTier", DentalTier);
            map.PutValue("OrigDentalTier", OrigDentalTier);
            map.PutValue("AnalyticDentalTier", AnalyticDentalTier);
            map.PutValue("Vision", Vision);
            map.PutValue("AnalyticVision", AnalyticVision);
            map.PutValue("VisionTier", VisionTier);
            map.PutValue("OrigVisionTier", OrigVisionTier);
            map.PutValue("AnalyticVisionTier", AnalyticVisionTier);
            map.PutValue("IsMedicalMismatch", IsMedicalMismatch);
            map.PutValue("IsDentalMismatch", IsDentalMismatch);
            map.PutValue("IsVisionMismatch", IsVisionMismatch);

            return map;
        }

        /// <summary>
        /// Unlike the other decoders here, Clear is not called first, so each GetValue receives the
        /// property's existing value as its second argument. A non-map input throws
        /// MsgDataTypeException before any property is changed.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            MsgDataMap map = data as MsgDataMap;

            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            EmpID = map.GetValue("EmpID", EmpID);
            LastName = map.GetValue("LastName", LastName);
            FirstName = map.GetValue("FirstName", FirstName);
            AnalyticLastName = map.GetValue("AnalyticLastName", AnalyticLastName);
            AnalyticFirstName = map.GetValue("AnalyticFirstName", AnalyticFirstName);
            BargainingGroup = map.GetValue("BargainingGroup", BargainingGroup);
            Medical = map.GetValue("Medical", Medical);
            AnalyticMedical = map.GetValue("AnalyticMedical", AnalyticMedical);
            MedicalTier = map.GetValue("MedicalTier", MedicalTier);
            OrigMedicalTier = map.GetValue("OrigMedicalTier", OrigMedicalTier);
            AnalyticMedicalTier = map.GetValue("AnalyticMedicalTier", AnalyticMedicalTier);
            Dental = map.GetValue("Dental", Dental);
            AnalyticDental = map.GetValue("AnalyticDental", AnalyticDental);
            DentalTier = map.GetValue("DentalTier", DentalTier);
            OrigDentalTier = map.GetValue("OrigDentalTier", OrigDentalTier);
            AnalyticDentalTier = map.GetValue("AnalyticDentalTier", AnalyticDentalTier);
            Vision = map.GetValue("Vision", Vision);
            AnalyticVision = map.GetValue("AnalyticVision", AnalyticVision);
            VisionTier = map.GetValue("VisionTier", VisionTier);
            OrigVisionTier = map.GetValue("OrigVisionTier", OrigVisionTier);
            AnalyticVisionTier = map.GetValue("AnalyticVisionTier", AnalyticVisionTier);
            IsMedicalMismatch = map.GetValue("IsMedicalMismatch", IsMedicalMismatch);
            IsDentalMismatch = map.GetValue("IsDentalMismatch", IsDentalMismatch);
            IsVisionMismatch = map.GetValue("IsVisionMismatch", IsVisionMismatch);
        }
    }
}
