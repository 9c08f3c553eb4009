/*
 * Defines the employer transmittal and per-employee statement shapes, plus the shared month and
 * entity types that are encoded as MsgDataMap. MonthCoverageData, IrsEntityInfo and Irs1094cFields
 * each write a flat map of named values and read them back by the same keys. Irs1094cData,
 * Irs1095cData, AleMemberInfo and AleMember are plain holders with no encoding. The properties
 * ending in AllEqual on the two data classes report whether a full 12-row monthly table repeats
 * one value, and return false for any other row count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// See ACA Section 6056(c)(1) and (d)(2)(A)
    /// Indicates coverage for one month.
    /// </summary>
    public class MonthCoverageData : IMsgEncodable
    {
        public bool IsCovered = false;
        public decimal Amount = 0.00M;

        // fields invalid on Form 1094B
        public string CoverageCode = "";
        public string SafeHarborCode = "";

        /// <summary>
        /// Restores the same values as the field initializers.
        /// </summary>
        public void Clear()
        {
            IsCovered = false;
            Amount = 0.00M;
            CoverageCode = "";
            SafeHarborCode = "";
        }

        /// <summary>
        /// Fields are not reset before reading, and each read passes the field itself by ref.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(this.GetType().Name);

            map.GetValue("IsCovered", ref IsCovered);
            map.GetValue("Amount", ref Amount);
            map.GetValue("CoverageCode", ref CoverageCode);
            map.GetValue("SafeHarborCode", ref SafeHarborCode);
        }

        /// <summary>
        /// Writes all four keys, including both codes, even for the months that Irs1095Individual
        /// encodes.
        /// </summary>
        public MsgData MsgEncode()
        {
            MsgDataMap msg = new MsgDataMap();
            msg.PutValue("IsCovered", IsCovered);
            msg.PutValue("Amount", Amount);
            msg.PutValue("CoverageCode", CoverageCode);
            msg.PutValue("SafeHarborCode", SafeHarborCode);
            return msg;
        }
    }

    /// <summary>
    /// Associates an entityid with IRS-specific info.
    /// This is used for both 1094 and 1095 classes.
    /// </summary>
    public class IrsEntityInfo : IMsgEncodable
    {
        /// <summary>
        /// ID is neither encoded nor decoded; a decoded entity always has ID 0 because MsgDecode
        /// clears first.
        /// </summary>
        public int ID = 0;
        public bool IsBusiness { get; set; }

        public string FirstName = "";
        public string MiddleName = "";
        public string LastName = "";
        public string Suffix = "";

        public string BusinessName = "";

        public string Address1 = "";
        public string Address2 = "";
        public string City = "";
        public string State = "";
        public string Zip = "";

        public string TIN = "";     // SSN or EIN
        public string Phone = "";
        /// <summary>
        /// Not part of the encoded map either; decoding leaves it at StandardValues.DefaultDate via
        /// Clear rather than at this initializer's default DateTime.
        /// </summary>
        public DateTime Birthdate = new DateTime();

        /// <summary>
        /// Birthdate is reset to StandardValues.DefaultDate, not to the initializer's default
        /// DateTime.
        /// </summary>
        public void Clear()
        {
            ID = 0;
            IsBusiness = false;
            FirstName = "";
            MiddleName = "";
            LastName = "";
            Suffix = "";
            BusinessName = "";
            Address1 = "";
            Address2 = "";
            City = "";
            State = "";
            Zip = "";
            TIN = "";
            Phone = "";
            Birthdate = StandardValues.DefaultDate;
        }

        /// <summary>
        /// Some key names differ from field names: Address1 travels as "Address" and TIN as "EIN",
        /// whichever kind of number it holds. Clear runs first, so an absent key gives the cleared
        /// value.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(this.GetType().Name);

            IsBusiness = map.GetValue("IsBusiness", IsBusiness);
            FirstName = map.GetValue("FirstName", FirstName);
            MiddleName = map.GetValue("MiddleName", MiddleName);
            LastName = map.GetValue("LastName", LastName);
            Suffix = map.GetValue("Suffix", Suffix);
            BusinessName = map.GetValue("BusinessName", BusinessName);
            Address1 = map.GetValue("Address", Address1);
            Address2 = map.GetValue("Address2", Address2);
            City = map.GetValue("City", City);
            State = map.GetValue("State", State);
            Zip = map.GetValue("Zip", Zip);
            TIN = map.GetValue("EIN", TIN);
            Phone = map.GetValue("Phone", Phone);
        }

        /// <summary>
        /// Must keep the same key names as MsgDecode, or a round trip loses those fields.
        /// </summary>
        public MsgData MsgEncode()
        {
            MsgDataMap msg = new MsgDataMap();
            msg.PutValue("IsBusiness", IsBusiness);
            msg.PutValue("FirstName", FirstName);
            msg.PutValue("MiddleName", MiddleName);
            msg.PutValue("LastName", LastName);
            msg.PutValue("Suffix", Suffix);
            msg.PutValue("BusinessName", BusinessName);
            msg.PutValue("Address", Address1);
            msg.PutValue("Address2", Address2);
            msg.PutValue("City", City);
            msg.PutValue("State", State);
            msg.PutValue("Zip", Zip);
            msg.PutValue("EIN", TIN);
            msg.PutValue("Phone", Phone);
            return msg;
        }
    }

    /// <summary>
    /// Transmittal-level answers in encodable form. Irs1094cData has same-named fields for all of
    /// them except IsMemberOfAggregatedGroup, which appears there as the int
    /// MemberOfAggregatedGroupCode.
    /// </summary>
    public class Irs1094cFields : IMsgEncodable
    {
        public bool AuthoritativeTransmittal = false;
        public int Total1095cALEMemberFormCount = 0;
        public bool IsMemberOfAggregatedGroup = false;
        public bool QualifyingOfferMethod = false;
        public bool QualifyingOfferTransitionRelief = false;
        public bool Section4980hTransitionRelief = false;
        public bool NinetyEightPercentOfferMethod = false;

        public void Clear()
        {
            AuthoritativeTransmittal = false;
            Total1095cALEMemberFormCount = 0;
            IsMemberOfAggregatedGroup = false;
            QualifyingOfferMethod = false;
            QualifyingOfferTransitionRelief = false;
            Section4980hTransitionRelief = false;
            NinetyEightPercentOfferMethod = false;
        }

        /// <summary>
        /// No Clear here either: for each key, the field's current value is passed as the fallback.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            if (!(data is MsgDataMap map))
                throw new MsgDataTypeException(this.GetType().Name);

            AuthoritativeTransmittal = map.GetValue("AuthoritativeTransmittal", AuthoritativeTransmittal);
            Total1095cALEMemberFormCount = map.GetValue("Total1095cALEMemberFormCount", Total1095cALEMemberFormCount);
            IsMemberOfAggregatedGroup = map.GetValue("IsMemberOfAggregatedGroup", IsMemberOfAggregatedGroup);
            QualifyingOfferMethod = map.GetValue("QualifyingOfferMethod", QualifyingOfferMethod);
            QualifyingOfferTransitionRelief = map.GetValue("QualifyingOfferTransitionRelief", QualifyingOfferTransitionRelief);
            Section4980hTransitionRelief = map.GetValue("Section4980hTransitionRelief", Section4980hTransitionRelief);
            NinetyEightPercentOfferMethod = map.GetValue("NinetyEightPercentOfferMethod", NinetyEightPercentOfferMethod);
        }

        /// <summary>
        /// Writes all seven keys, even when they are false or zero.
        /// </summary>
        public MsgData MsgEncode()
        {
            MsgDataMap msg = new MsgDataMap();
            msg.PutValue("AuthoritativeTransmittal", AuthoritativeTransmittal);
            msg.PutValue("Total1095cALEMemberFormCount", Total1095cALEMemberFormCount);
            msg.PutValue("IsMemberOfAggregatedGroup", IsMemberOfAggregatedGroup);
            msg.PutValue("QualifyingOfferMethod", QualifyingOfferMethod);
            msg.PutValue("QualifyingOfferTransitionRelief", QualifyingOfferTransitionRelief);
            msg.PutValue("Section4980hTransitionRelief", Section4980hTransitionRelief);
            msg.PutValue("NinetyEightPercentOfferMethod", NinetyEightPercentOfferMethod);
            return msg;
        }
    }

    /// <summary>
    /// Create1094cData fills only EmployerInfo and Employee1095cItems; the other fields keep their
    /// initial values unless set after building.
    /// </summary>
    public class Irs1094cData
    {
        public bool IsCorrection = false;
        public string CorrectedUniqueSubmissionId = "";      //string 11 chars
        public string TestScenarioId = "";                   //string 6

        public bool AuthoritativeTransmittal = false;
        public int Total1095cALEMemberFormCount = 0;

        public IrsEntityInfo EmployerInfo = new IrsEntityInfo();
        public IrsEntityInfo GovtEntityInfo = new IrsEntityInfo();
        /// <summary>
        /// An int code, unlike the bool IsMemberOfAggregatedGroup in Irs1094cFields.
        /// </summary>
        public int MemberOfAggregatedGroupCode = 0;

        public bool QualifyingOfferMethod = false;
        public bool QualifyingOfferTransitionRelief = false;
        public bool Section4980hTransitionRelief = false;
        public bool NinetyEightPercentOfferMethod = false;

        // Parts II and III, max 12 elements
        public List<AleMemberInfo> ALEMemberInfoItems = new List<AleMemberInfo>();

        /// <summary>
        /// True only for exactly 12 rows that all share the first row's offer code. Example: 12
        /// rows of code 1 give true; 11 identical rows give false. The count check also keeps index
        /// 0 from being read on an empty list.
        /// </summary>
        public bool ALEMemberMECAllEqual
        {
            get
            {
                if (ALEMemberInfoItems.Count != 12)
                    return false;
                int refValue = ALEMemberInfoItems[0].MinimumEssentialOfferCode;
                return ALEMemberInfoItems.All(x => x.MinimumEssentialOfferCode == refValue);
            }
        }

        /// <summary>
        /// Same 12-row rule, comparing FteCount against the first row.
        /// </summary>
        public bool ALEMemberFteCountAllEqual
        {
            get
            {
                if (ALEMemberInfoItems.Count != 12)
                    return false;
                int refValue = ALEMemberInfoItems[0].FteCount;
                return ALEMemberInfoItems.All(x => x.FteCount == refValue);
            }
        }

        /// <summary>
        /// Same 12-row rule, comparing TotalEmployeeCount.
        /// </summary>
        public bool ALEMemberEmpCountAllEqual
        {
            get
            {
                if (ALEMemberInfoItems.Count != 12)
                    return false;
                int refValue = ALEMemberInfoItems[0].TotalEmployeeCount;
                return ALEMemberInfoItems.All(x => x.TotalEmployeeCount == refValue);
            }
        }

        /// <summary>
        /// Same 12-row rule; true also when all 12 flags are false.
        /// </summary>
        public bool ALEMemberAggregatedGroupAllEqual
        {
            get
            {
                if (ALEMemberInfoItems.Count != 12)
                    return false;
                bool refValue = ALEMemberInfoItems[0].MemberOfAggregatedGroup;
                return ALEMemberInfoItems.All(x => x.MemberOfAggregatedGroup == refValue);
            }
        }

        /// <summary>
        /// Same 12-row rule. String == compares contents, so equal codes in separate string
        /// instances match, and 12 empty codes also count as equal.
        /// </summary>
        public bool ALEMemberSection4980AllEqual
        {
            get
            {
                if (ALEMemberInfoItems.Count != 12)
                    return false;
                string refValue = ALEMemberInfoItems[0].Section4980HReliefCode;
                return ALEMemberInfoItems.All(x => x.Section4980HReliefCode == refValue);
            }
        }

        // Part IV
        public List<AleMember> ALEMembers = new List<AleMember>();

        // records
        public List<Irs1095cData> Employee1095cItems = new List<Irs1095cData>();
    }

    /// <summary>
    /// One employee statement. Create1094cData assigns the source employee's MonthCoverage and
    /// Benefits lists here by reference, and never sets IsCorrection or the record IDs.
    /// </summary>
    public class Irs1095cData
    {
        public bool IsCorrection = false;
        public string CorrectedUniqueRecordId = "";         //string 11
        public string TestScenarioId = "";                  //string 6

        public IrsEntityInfo Employee = new IrsEntityInfo();
        /// <summary>
        /// Create1094cData replaces this with the District object or with null, so readers must
        /// handle null despite the initializer.
        /// </summary>
        public IrsEntityInfo Employer = new IrsEntityInfo();

        /// <summary>
        /// Copied from Irs1095Employee.PlanStartMonth: the 1-based first covered month, or 0 when
        /// no month is covered.
        /// </summary>
        public int PlanStartMonth = 0;

        // Indicates whether any covered months exist
        public bool EmployerProvidedCoverage = false;

        // Expected count = 12
        public List<MonthCoverageData> MonthCoverage = new List<MonthCoverageData>();

        // The number of entries might be 0 for a given month.
        public List<Irs1095Individual> CoveredIndividuals = new List<Irs1095Individual>();

        public List<EmployeeBenefit> Benefits = new List<EmployeeBenefit>();

        /// <summary>
        /// Same 12-entry rule as the ALE checks: any other count, including an empty list, gives
        /// false before index 0 is read.
        /// </summary>
        public bool CoverageCodeAllEqual
        {
            get
            {
                if (MonthCoverage.Count != 12)
                    return false;
                string refValue = MonthCoverage[0].CoverageCode;
                return MonthCoverage.All(x => x.CoverageCode == refValue);
            }
        }

        public bool CoverageCostAllEqual
        {
            get
            {
                if (MonthCoverage.Count != 12)
                    return false;
                decimal refValue = MonthCoverage[0].Amount;
                // Decimal equality compares numeric value, so 100.0M and 100.00M count as the same
                // cost.
                return MonthCoverage.All(x => x.Amount == refValue);
            }
        }

        public bool SafeHarborCodeAllEqual
        {
            get
            {
                if (MonthCoverage.Count != 12)
                    return false;
                string refValue = MonthCoverage[0].SafeHarborCode;
                // Months whose code is empty on all 12 entries also report true.
                return MonthCoverage.All(x => x.SafeHarborCode == refValue);
            }
        }
    }

    /// <summary>
    /// Part III of Form 1094-C, one monthly row.
    /// </summary>
    public class AleMemberInfo
    {
        public int MinimumEssentialOfferCode = 0;

        public int FteCount = 0;

        public int TotalEmployeeCount = 0;

        // This indicates that the ALE in column (a) is a member of an aggregated group
        public bool MemberOfAggregatedGroup = false;

        public string Section4980HReliefCode = "";

        /// <summary>
        /// Leaves every field at its initializer value.
        /// </summary>
        public AleMemberInfo()
        {
        }

        public AleMemberInfo(int minimumEssentialOfferCode, int fteCount, int totalEmployeeCount, bool memberOfAggregateGroup, string section4980HReliefCode)
        {
            MinimumEssentialOfferCode = minimumEssentialOfferCode;
            FteCount = fteCount;
            TotalEmployeeCount = totalEmployeeCount;
            MemberOfAggregatedGroup = memberOfAggregateGroup;
            Section4980HReliefCode = section4980HReliefCode;
        }

        /// <summary>
        /// Value equality over all five fields; a null or non-AleMemberInfo argument gives false.
        /// Example: two separately built rows (1, 40, 55, false, same code) compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            AleMemberInfo aleobj = obj as AleMemberInfo;
            if (aleobj == null)
                return false;
            else
            {
                return this.MinimumEssentialOfferCode == aleobj.MinimumEssentialOfferCode
                    && this.FteCount == aleobj.FteCount
                    && this.TotalEmployeeCount == aleobj.TotalEmployeeCount
                    && this.MemberOfAggregatedGroup == aleobj.MemberOfAggregatedGroup
                    && this.Section4980HReliefCode == aleobj.Section4980HReliefCode;
            }
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }

    /// <summary>
    /// Part IV name and EIN pair; both start as empty strings, not null.
    /// </summary>
    public class AleMember
    {
        public string Name { get; set; } = "";
        public string EIN { get; set; } = "";
    }
}
