/*
 * Holds one academic degree record and converts it to and from a keyed MsgDataMap. Both the
 * constructor and MsgDecode start from Clear, so any key missing from an incoming map leaves the
 * reset default in place instead of an older value. The name property travels under the key
 * "Degree", not "DegreeName". The two find-string properties are reset by Clear but are neither
 * written nor read by the map methods, so they do not survive a round trip.
 */
using System;
using Newtonsoft.Json;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Degree : IMsgEncodable
    {
        public string DegreeType { get; set; } = "";
        public string DegreeName { get; set; } = "";
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpireDate { get; set; }
        public string EffectiveDateFindString { get; set; } = "";
        public string ExpireDateFindString { get; set; } = "";
        public string School { get; set; } = "";
        public string Major { get; set; } = "";
        public string Minor { get; set; } = "";
        public DateTime Timestamp { get; set; }
        public string UserID { get; set; } = "";
        public Degree() { Clear(); }
        public virtual void Clear()
        {
            DegreeName = "";
            DegreeType = "";
            EffectiveDate = StandardValues.DefaultDate;
            // Expiry defaults to the max-date constant while the effective date uses the
            // default-date constant, and decoding keeps this value when the map has no ExpireDate
            // key.
            ExpireDate = StandardValues.DefaultMaxDate;
            EffectiveDateFindString = "";
            ExpireDateFindString = "";
            School = "";
            Major = "";
            Minor = "";
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
        }
        public MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutValue("DegreeType", DegreeType);
            // MsgDecode reads the same "Degree" key, so a rename must change both methods
            // together.
            data.PutValue("Degree", DegreeName);
            data.PutValue("School", School);
            data.PutValue("EffectiveDate", EffectiveDate);
            data.PutValue("ExpireDate", ExpireDate);
            data.PutValue("Major", Major);
            data.PutValue("Minor", Minor);
            data.PutValue("Timestamp", Timestamp);
            data.PutValue("UserID", UserID);
            return data;
        }
        public void MsgDecode(MsgData data)
        {
            Clear();
            // Clear has already run, so a non-map input throws only after the object has been
            // reset.
            if (!(data is MsgDataMap dataMap)) throw new MsgDataTypeException(GetType().Name);
            // Each GetValue passes the just-cleared property as its fallback, so an absent key
            // yields the Clear default.
            DegreeType = dataMap.GetValue("DegreeType", DegreeType);
            DegreeName = dataMap.GetValue("Degree", DegreeName);
            School = dataMap.GetValue("School", School);
            EffectiveDate = dataMap.GetValue("EffectiveDate", EffectiveDate);
            ExpireDate = dataMap.GetValue("ExpireDate", ExpireDate);
            Major = dataMap.GetValue("Major", Major);
            Minor = dataMap.GetValue("Minor", Minor);
            Timestamp = dataMap.GetValue("Timestamp", Timestamp);
            UserID = dataMap.GetValue("UserID", UserID);
        }
    }
}
