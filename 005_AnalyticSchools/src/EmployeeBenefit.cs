/*
 * Holds one employee's benefit enrollment row and converts it to and from a keyed MsgDataMap
 * message. The constructor and MsgDecode both start from Clear, so every field begins at a known
 * default before any value is read. The linked Benefit object is never serialized. GeneralType and
 * Type read from it only while a caller has attached one, and otherwise fall back to None and an
 * empty string.
 */
using Analytic.Engine;
using System;

namespace Analytic.Schools
{
    public class EmployeeBenefit : IMsgEncodable
    {
        public int EmpID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string BenefitName { get; set; } = "";
        /// <summary>
        /// Derived from the attached Benefit. After MsgDecode, Benefit is null, so this reports
        /// BenefitType.None until a caller sets Benefit.
        /// </summary>
        public BenefitType GeneralType
        {
            get
            {
                if (Benefit == null)
                    return BenefitType.None;
                return Benefit.GeneralType;
            }
        }
        public string Type
        {
            get
            {
                if (Benefit == null)
                    return "";
                return Benefit.TypeString;
            }
        }
        public string Parameter { get; set; } = "";
        public string Tier { get; set; } = "";
        public string SubscriberID { get; set; } = "";
        public decimal EmployerAmount { get; set; }
        public decimal EmployeeAmount { get; set; }
        /// <summary>
        /// Neither find string is written by MsgEncode, so both are lost on a round trip through a
        /// message.
        /// </summary>
        public string StartDateFindString { get; set; } = "";
        public string EndDateFindString { get; set; } = "";
        public DateTime Timestamp { get; set; }
        public string UserID { get; set; } = "";
        public string Account { get; set; } = "";
        public int AccountIndex { get; set; }
        public string InsurancePlan { get; set; } = "";
        public Benefit Benefit { get; set; }
        public string TypeString { get; set; } = "";

        public EmployeeBenefit()
        {
            Clear();
        }

        public void Clear()
        {
            EmpID = 0;
            StartDate = StandardValues.DefaultDate;
            EndDate = StandardValues.DefaultMaxDate;
            BenefitName = "";
            Parameter = "";
            Tier = "";
            SubscriberID = "";
            EmployeeAmount = 0;
            EmployerAmount = 0;
            Account = "";
            // AccountIndex is reset to -1, unlike the other numeric fields, which reset to 0.
            AccountIndex = -1;
            InsurancePlan = "";
            StartDateFindString = "";
            EndDateFindString = "";
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
            Benefit = null;
            TypeString = "";
        }

        public MsgData MsgEncode()
        {
            var d = new MsgDataMap();

            d.PutValue(nameof(EmpID), EmpID);
            d.PutValue(nameof(StartDate), StartDate);
            d.PutValue(nameof(EndDate), EndDate);
            // Three wire keys differ from the property names: BenefitName goes under "Benefit",
            // Parameter under "Param", and TypeString under "Type". MsgDecode must use the same
            // keys to read them back.
            d.PutValue("Benefit", BenefitName);
            d.PutValue("Param", Parameter);
            d.PutValue(nameof(Tier), Tier);
            d.PutValue(nameof(SubscriberID), SubscriberID);
            d.PutValue(nameof(EmployerAmount), EmployerAmount);
            d.PutValue(nameof(EmployeeAmount), EmployeeAmount);
            d.PutValue(nameof(Account), Account);
            d.PutValue(nameof(AccountIndex), AccountIndex);
            d.PutValue(nameof(Timestamp), Timestamp);
            d.PutValue(nameof(UserID), UserID);
            // The "Type" key carries the stored TypeString, not the Type property derived from
            // Benefit.
            d.PutValue(nameof(Type), TypeString);
            d.PutValue(nameof(InsurancePlan), InsurancePlan);

            return d;
        }

        public void MsgDecode(MsgData data)
        {
            // Clearing first means each GetValue call below receives the freshly reset default as
            // its second argument, rather than whatever the object held before.
            Clear();

            var d = data as MsgDataMap;
            // Any argument that is not a map, including null, raises MsgDataTypeException carrying
            // this class's runtime name.
            if (d == null)
                throw new MsgDataTypeException(GetType().Name);

            EmpID = d.GetValue(nameof(EmpID), EmpID);
            StartDate = d.GetValue(nameof(StartDate), StartDate);
            EndDate = d.GetValue(nameof(EndDate), EndDate);
            BenefitName = d.GetValue("Benefit", BenefitName);
            Parameter = d.GetValue("Param", Parameter);
            Tier = d.GetValue(nameof(Tier), Tier);
            SubscriberID = d.GetValue(nameof(SubscriberID), SubscriberID);
            EmployerAmount = d.GetValue(nameof(EmployerAmount), EmployerAmount);
            EmployeeAmount = d.GetValue(nameof(EmployeeAmount), EmployeeAmount);
            Account = d.GetValue(nameof(Account), Account);
            AccountIndex = d.GetValue(nameof(AccountIndex), AccountIndex);
            Timestamp = d.GetValue(nameof(Timestamp), Timestamp);
            UserID = d.GetValue(nameof(UserID), UserID);
            TypeString = d.GetValue(nameof(Type), TypeString);
            InsurancePlan = d.GetValue(nameof(InsurancePlan), InsurancePlan);
        }
    }
}
