/*
 * Describes one experience record and converts it to and from a message map with one key per
 * property. The record holds a type, a year label, a date range, years, FTE, an in-district flag,
 * and the job, employer, location and subjects. Both the constructor and MsgDecode begin with
 * Clear, so decoding never mixes in values from an earlier state.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ExperienceRolloverItem : IMsgEncodable
    {
    	public string Type { get; set; }
        /// <summary>
        /// Year is kept as text, unlike the FromDate and ToDate range.
        /// </summary>
        public string Year { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string Name { get; set; }
        public int EmpID { get; set; }
        public decimal Years { get; set; }
        public decimal FTE { get; set; }
        public bool InDistrict { get; set; }
        public string JobDescription { get; set; }
        public string Employer { get; set; }
        public string Location { get; set; }
        public string Subjects { get; set; }
        
        public ExperienceRolloverItem()
        {
            Clear();
        }
        
        public void Clear()
        {
            Type = string.Empty;
            Year = string.Empty;
            FromDate = StandardValues.DefaultDate;
            ToDate = StandardValues.DefaultDate;
            Name = string.Empty;
            EmpID = 0;
            Years = 0m;
            FTE = 0m;
            // InDistrict is the only flag that resets to true, so MsgDecode passes true as the
            // fallback when it reads "InDistrict".
            InDistrict = true;
            JobDescription = string.Empty;
            Employer = string.Empty;
            Location = string.Empty;
            Subjects = string.Empty;
        }
        
        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            map.PutValue("Type", Type);
            map.PutValue("Year", Year);
            map.PutValue("FromDate", FromDate);
            map.PutValue("ToDate", ToDate);
            map.PutValue("Name", Name);
            map.PutValue("EmpID", EmpID);
            map.PutValue("Years", Years);
            map.PutValue("FTE", FTE);
            map.PutValue("InDistrict", InDistrict);
            map.PutValue("JobDescription", JobDescription);
            map.PutValue("Employer", Employer);
            map.PutValue("Location", Location);
            map.PutValue("Subjects", Subjects);
            
            return map;
        }
        
        public void MsgDecode(MsgData data)
        {
            Clear();

            var map = data as MsgDataMap;

            if (map == null)
            {
                // A non-map payload throws after the fields are already cleared, so a failed
                // decode leaves the item in its reset state, not its prior one.
                throw new MsgDataTypeException(GetType().Name);
            }

            Type = map.GetValue("Type", Type);
            Year = map.GetValue("Year", Year);
            FromDate = map.GetValue("FromDate", FromDate);
            ToDate = map.GetValue("ToDate", ToDate);
            Name = map.GetValue("Name", Name);
            EmpID = map.GetValue("EmpID", EmpID);
            Years = map.GetValue("Years", Years);
            FTE = map.GetValue("FTE", FTE);
            InDistrict = map.GetValue("InDistrict", InDistrict);
            JobDescription = map.GetValue("JobDescription", JobDescription);
            Employer = map.GetValue("Employer", Employer);
            Location = map.GetValue("Location", Location);
            Subjects = map.GetValue("Subjects", Subjects);
        }
    }
}
