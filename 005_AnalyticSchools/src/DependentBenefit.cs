/*
 * One benefit line on a dependent, made of a type plus start and end dates, encoded to and decoded
 * from a MsgDataMap with three keys. The property initializers and Clear set the same defaults,
 * DefaultDate for the start and DefaultMaxDate for the end. MsgDecode clears before reading, so
 * missing keys fall back to those defaults.
 */
using System;
using Newtonsoft.Json;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class DependentBenefit
    {
        public string BenefitType { get; set; } = "";
        public DateTime StartDate { get; set; } = StandardValues.DefaultDate;
        public DateTime EndDate { get; set; } = StandardValues.DefaultMaxDate;

        public void Clear()
        {
            BenefitType = "";
            StartDate = StandardValues.DefaultDate;
            EndDate = StandardValues.DefaultMaxDate;
        }
        public MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutValue("BenefitType", BenefitType);
            data.PutValue("StartDate", StartDate);
            data.PutValue("EndDate", EndDate);
            return data;
        }
        public void MsgDecode(MsgData data)
        {
            Clear();
            // Clear has already run, so non-map data throws with the benefit reset.
            if (!(data is MsgDataMap dataMap)) throw new MsgDataTypeException(GetType().Name);
            BenefitType = dataMap.GetValue("BenefitType", BenefitType);
            StartDate = dataMap.GetValue("StartDate", StartDate);
            EndDate = dataMap.GetValue("EndDate", EndDate);
        }
    }
}
