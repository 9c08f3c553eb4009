/*
 * Holds one staff member's job record and converts it to and from a MsgDataMap. The record has
 * scalar job attributes plus dated histories of steps, levels, longevities, statuses, stipends and
 * service entries. MsgEncode writes each scalar under its own key and each list as a nested
 * MsgDataArray of the items' own encodings; MsgDecode reverses this. Clear defines the empty
 * state, and both the constructor and MsgDecode run it first, so a key missing from incoming data
 * leaves that field at its Clear value rather than a stale one. After decoding, the step, level,
 * longevity and service-entry lists go through DateUtilities.PrepareDateItems; statuses and
 * stipends do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    /************************ Job.cs *************************/
    //
    // Represents a connection to a specific staff member's employment
    //
    //////////////////////////////////////////////////////////////////////

    public class Job : IMsgEncodable
    {
        public int ID { get; set; } = 0;
        /// <summary>
        /// Serialized under the key "PrimaryJob", not under the property name, so a rename has to
        /// keep the encode and decode keys in step.
        /// </summary>
        public bool IsPrimaryJob { get; set; } = false;
        public string Description { get; set; } = "";
        public string Notes { get; set; } = "";

        public string JobClassification { get; set; } = "";
        public string JobCode { get; set; } = "";
        public string Range { get; set; } = "";
        public string Type { get; set; } = "";
        /// <summary>
        /// StartDate defaults to StandardValues.DefaultDate and EndDate to
        /// StandardValues.DefaultMaxDate, the same pair Clear restores. A fresh job's range
        /// therefore runs from the default date up to the maximum default date.
        /// </summary>
        public DateTime StartDate { get; set; } = StandardValues.DefaultDate;
        public DateTime EndDate { get; set; } = StandardValues.DefaultMaxDate;
        public string JobGroup { get; set; } = "";
        public string Class { get; set; } = "";
        public string BargainingGroup { get; set; } = "";
        public DateTime AnniversaryDate { get; set; } = StandardValues.DefaultDate;
        public DateTime LongevityDate { get; set; } = StandardValues.DefaultDate;
        public DateTime SeniorityDate { get; set; } = StandardValues.DefaultDate;
        public DateTime TenureDate { get; set; } = StandardValues.DefaultDate;
        public int SeniorityNumber { get; set; } = 0;
        public string CustomField1 { get; set; } = "";
        public string CustomField2 { get; set; } = "";
        public string CustomField3 { get; set; } = "";
        public string CustomField4 { get; set; } = "";

        /// <summary>
        /// The six lists are created once here. Clear and MsgDecode only empty and refill them and
        /// never replace them, so a caller holding one of these list references sees those changes.
        /// </summary>
        public List<DateItem> Steps { get; set; } = new List<DateItem>();
        public List<DateItem> Levels { get; set; } = new List<DateItem>();
        public List<DateItem> Longevities { get; set; } = new List<DateItem>();
        public List<JobStatus> Statuses { get; set; } = new List<JobStatus>();
        public List<JobStipend> Stipends { get; set; } = new List<JobStipend>();
        public List<JobServiceEntry> ServiceEntries { get; set; } = new List<JobServiceEntry>();

        public DateTime VacationBaseDate { get; set; } = StandardValues.DefaultDate;
        public int VacationBaseMonths { get; set; } = 0;

        public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;
        public string UserID { get; set; } = "";

        // default constructor
        public Job()
        {
            // Runs construction through Clear, so a new Job and a cleared one start from identical
            // values.
            Clear();
        }
        /// <summary>
        /// Resets every scalar to its default and empties each list. MsgDecode relies on this: each
        /// GetValue call passes the current, freshly cleared value as its second argument, so a
        /// missing key leaves that field at its cleared default.
        /// </summary>
        public void Clear()
        {
            ID = 0;
            IsPrimaryJob = false;
            Description = "";
            Notes = "";
            JobClassification = "";
            JobCode = "";
            Range = "";
            Type = "";
            StartDate = StandardValues.DefaultDate;
            EndDate = StandardValues.DefaultMaxDate;
            JobGroup = "";
            Class = "";
            BargainingGroup = "";

            AnniversaryDate = StandardValues.DefaultDate;
            LongevityDate = StandardValues.DefaultDate;
            SeniorityDate = StandardValues.DefaultDate;
            TenureDate = StandardValues.DefaultDate;
            SeniorityNumber = 0;
            CustomField1 = "";
            CustomField2 = "";
            CustomField3 = "";
            CustomField4 = "";

            // Calls Clear() on the existing lists instead of creating new ones, so list objects
            // referenced elsewhere are emptied as well.
            Steps.Clear();
            Levels.Clear();
            Longevities.Clear();
            Statuses.Clear();
            Stipends.Clear();
            ServiceEntries.Clear();

            VacationBaseDate = StandardValues.DefaultDate;
            VacationBaseMonths = 0;

            Timestamp = StandardValues.DefaultDate;
            UserID = "";
        }

        /// <summary>
        /// Builds a map with one entry per scalar property, then one MsgDataArray per list, holding
        /// each item's MsgEncode result in list order. An empty list still produces an empty array
        /// entry rather than an omitted key.
        /// </summary>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("ID", ID);
            map.PutValue("PrimaryJob", IsPrimaryJob);

            map.PutValue("Type", Type);
            map.PutValue("Description", Description);
            map.PutValue("Notes", Notes);
            map.PutValue("JobClassification", JobClassification);
            map.PutValue("JobCode", JobCode);
            map.PutValue("Range", Range);

            map.PutValue("StartDate", StartDate);
            map.PutValue("EndDate", EndDate);

            map.PutValue("JobGroup", JobGroup);
            map.PutValue("Class", Class);
            map.PutValue("BargainingGroup", BargainingGroup);

            map.PutValue("VacationBaseDate", VacationBaseDate);
            map.PutValue("VacationBaseMonths", VacationBaseMonths);

            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);
            
            map.PutValue("AnniversaryDate", AnniversaryDate);
            map.PutValue("LongevityDate", LongevityDate);
            map.PutValue("SeniorityDate", SeniorityDate);
            map.PutValue("TenureDate", TenureDate);
            map.PutValue("SeniorityNumber", SeniorityNumber);

            map.PutValue("CustomField1", CustomField1);
            map.PutValue("CustomField2", CustomField2);
            map.PutValue("CustomField3", CustomField3);
            map.PutValue("CustomField4", CustomField4);

            // dataArray is reassigned to a fresh MsgDataArray before each list, so every list key
            // gets its own array and no items are shared between keys.
            MsgDataArray dataArray = new MsgDataArray();
            foreach (DateItem item in Steps)
                dataArray.AddItem(item.MsgEncode());
            map.PutItem("stepArray", dataArray);

            dataArray = new MsgDataArray();
            foreach (DateItem item in Levels)
                dataArray.AddItem(item.MsgEncode());
            map.PutItem("levelArray", dataArray);

            dataArray = new MsgDataArray();
            foreach (DateItem item in Longevities)
                dataArray.AddItem(item.MsgEncode());
            map.PutItem("longevityArray", dataArray);

            dataArray = new MsgDataArray();
            foreach (JobStatus item in Statuses)
                dataArray.AddItem(item.MsgEncode());
            map.PutItem("statusArray", dataArray);

            dataArray = new MsgDataArray();
            foreach (JobStipend item in Stipends)
                dataArray.AddItem(item.MsgEncode());
            map.PutItem("stipendArray", dataArray);

            dataArray = new MsgDataArray();
            foreach (JobServiceEntry item in ServiceEntries)
                dataArray.AddItem(item.MsgEncode());
            map.PutItem("ServiceEntryArray", dataArray);

            return map;
        }

        /// <summary>
        /// Clear runs before the type check. A non-map input therefore throws MsgDataTypeException,
        /// naming this type, and leaves the job empty rather than holding its old values.
        /// </summary>
        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap map = data as MsgDataMap;
            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            // The current (cleared) value is the second argument of each GetValue. For example, a
            // map without "EndDate" leaves EndDate at StandardValues.DefaultMaxDate.
            ID = map.GetValue("ID", ID);
            IsPrimaryJob = map.GetValue("PrimaryJob", IsPrimaryJob);

            Type = map.GetValue("Type", Type);
            Description = map.GetValue("Description", Description);
            Notes = map.GetValue("Notes", Notes);
            JobClassification = map.GetValue("JobClassification", JobClassification);
            JobCode = map.GetValue("JobCode", JobCode);
            Range = map.GetValue("Range", Range);

            StartDate = map.GetValue("StartDate", StartDate);
            EndDate = map.GetValue("EndDate", EndDate);

            JobGroup = map.GetValue("JobGroup", JobGroup);
            Class = map.GetValue("Class", Class);
            BargainingGroup = map.GetValue("BargainingGroup", BargainingGroup);

            VacationBaseDate = map.GetValue("VacationBaseDate", VacationBaseDate);
            VacationBaseMonths = map.GetValue("VacationBaseMonths", VacationBaseMonths);

            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
            
            AnniversaryDate = map.GetValue("AnniversaryDate", AnniversaryDate);
            LongevityDate = map.GetValue("LongevityDate", LongevityDate);
            SeniorityDate = map.GetValue("SeniorityDate", SeniorityDate);
            TenureDate = map.GetValue("TenureDate", TenureDate);
            SeniorityNumber = map.GetValue("SeniorityNumber", SeniorityNumber);

            CustomField1 = map.GetValue("CustomField1", CustomField1);
            CustomField2 = map.GetValue("CustomField2", CustomField2);
            CustomField3 = map.GetValue("CustomField3", CustomField3);
            CustomField4 = map.GetValue("CustomField4", CustomField4);

            // When GetArray returns null the list simply stays empty. Cast<MsgDataMap> throws
            // InvalidCastException at the first element that is not a MsgDataMap, and the items
            // decoded before it remain in Steps.
            MsgDataArray dataArray = map.GetArray("StepArray");
            if (dataArray != null)
            {
                foreach (MsgDataMap item in dataArray.Cast<MsgDataMap>())
                {
                    DateItem newItem = new DateItem();

                    newItem.MsgDecode(item);

                    Steps.Add(newItem);
                }

                // Runs once, after the loop, so it sees the complete decoded list of steps rather
                // than one item at a time.
                DateUtilities.PrepareDateItems(Steps);
            }

            dataArray = map.GetArray("LevelArray");
            if (dataArray != null)
            {
                foreach (MsgDataMap item in dataArray.Cast<MsgDataMap>())
                {
                    DateItem newItem = new DateItem();

                    newItem.MsgDecode(item);

                    Levels.Add(newItem);
                }

                DateUtilities.PrepareDateItems(Levels);
            }

            dataArray = map.GetArray("LongevityArray");
            if (dataArray != null)
            {
                foreach (MsgDataMap item in dataArray.Cast<MsgDataMap>())
                {
                    DateItem newItem = new DateItem();

                    newItem.MsgDecode(item);

                    Longevities.Add(newItem);
                }

                DateUtilities.PrepareDateItems(Longevities);
            }

            // Statuses are added in the order they arrive and, unlike steps, levels, longevities
            // and service entries, get no PrepareDateItems pass; stipends below are handled the
            // same way.
            dataArray = map.GetArray("StatusArray");
            if (dataArray != null)
            {
                foreach (MsgDataMap item in dataArray.Cast<MsgDataMap>())
                {
                    JobStatus newStatus = new JobStatus();

                    newStatus.MsgDecode(item);

                    Statuses.Add(newStatus);
                }
            }

            dataArray = map.GetArray("StipendArray");
            if (dataArray != null)
            {
                foreach (MsgDataMap item in dataArray.Cast<MsgDataMap>())
                {
                    JobStipend newStipend = new JobStipend();

                    newStipend.MsgDecode(item);

                    Stipends.Add(newStipend);
                }
            }

            dataArray = map.GetArray("ServiceEntryArray");
            if (dataArray != null)
            {
                foreach (MsgDataMap item in dataArray.Cast<MsgDataMap>())
                {
                    // Each JobServiceEntry is decoded by its own MsgDecode, which reads its start
                    // date from the "EffectiveDate" key.
                    JobServiceEntry entryInformation = new JobServiceEntry();

                    entryInformation.MsgDecode(item);

                    ServiceEntries.Add(entryInformation);
                }

                // The finished list of service entries then goes through the same PrepareDateItems
                // pass as the dated lists above.
                DateUtilities.PrepareDateItems(ServiceEntries);
            }
        }
    }
}
