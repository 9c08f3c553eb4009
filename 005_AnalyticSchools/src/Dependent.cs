/*
 * A dependent built on Person that adds an ID, a relationship and a list of benefits, plus helpers
 * that flag a missing SSN or birthdate and summarise coverage. Encoding nests the Person encoding
 * under "Base" and the benefits as an array of DependentBenefit maps. Decoding reverses this and
 * skips the Person part when "Base" is absent. Clear resets the Person part through base.Clear,
 * then the dependent fields, and empties Benefits in place. The find-string properties are reset
 * but not carried in the message map.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Dependent : Person, IMsgEncodable
    {
        public int DependentID { get; set; } = 0;
        public string Relationship { get; set; } = "";
        public string BirthDateFindString { get; set; } = "";
        public string MarriageDateFindString { get; set; } = "";
        public List<DependentBenefit> Benefits { get; set; } = new List<DependentBenefit>();
        public string StartDateFindString { get; set; } = "";
        public string EndDateFindString { get; set; } = "";
        /// <summary>
        /// Collects each benefit's BenefitType in list order, duplicates included, and hands them
        /// to a ToString(", ") extension on the list.
        /// </summary>
        public string CoverageString
        {
            get
            {
                List<string> list = new List<string>();
                foreach (DependentBenefit benefit in Benefits)
                {
                    list.Add(benefit.BenefitType);
                }
                return list.ToString(", ");
            }
        }
        public bool IsMissingSSN
        {
            get
            {
                // Hyphens are stripped first, so dashed and bare forms compare alike; for example
                // "000-00-0000" becomes "000000000" and counts as missing, as do an empty value
                // and all nines.
                string value = Ssn.Replace("-", "");
                if (value == "" || value == "000000000" || value == "999999999") return true;
                return false;
            }
        }
        /// <summary>
        /// Only the exact DefaultDate constant counts as missing; any other date counts as present.
        /// </summary>
        public bool IsMissingBirthdate => Birthdate == StandardValues.DefaultDate;

        public Dependent() 
        { 
            Clear(); 
        }
        public override void Clear()
        {
            base.Clear();
            DependentID = 0;
            Relationship = "";
            BirthDateFindString = "";
            MarriageDateFindString = "";
            StartDateFindString = "";
            EndDateFindString = "";
            // The existing list is emptied rather than replaced, so code holding a reference to
            // Benefits sees it emptied too.
            Benefits.Clear();
        }
        public override MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            // The Person fields go into their own nested map under "Base", so their keys cannot
            // clash with the dependent keys beside it.
            data.PutItem("Base", base.MsgEncode());
            data.PutValue("DependentID", DependentID);
            data.PutValue("Relationship", Relationship);
            MsgDataArray benefitArray = new MsgDataArray();
            foreach (DependentBenefit benefit in Benefits)
            {
                benefitArray.AddItem(benefit.MsgEncode());
            }
            data.PutItem("BenefitArray", benefitArray);
            return data;
        }
        public override void MsgDecode(MsgData data)
        {
            Clear();
            if (!(data is MsgDataMap dataMap)) throw new MsgDataTypeException(GetType().Name);
            // Without a "Base" key, the Person part stays as base.Clear left it.
            if (dataMap.ContainsKey("Base")) base.MsgDecode(dataMap.GetItem("Base"));
            DependentID = dataMap.GetValue("DependentID", DependentID);
            Relationship = dataMap.GetValue("Relationship", Relationship);
            // A missing array leaves Benefits empty; otherwise each element is decoded into a new
            // DependentBenefit and appended in array order, and a non-map element throws partway
            // with the earlier benefits already added.
            MsgDataArray benefitArray = dataMap.GetArray("BenefitArray");
            if (benefitArray != null)
            {
                foreach (MsgData item in benefitArray)
                {
                    DependentBenefit benefit = new DependentBenefit();
                    benefit.MsgDecode(item);
                    Benefits.Add(benefit);                    
                }
            }
        }
    }
}
