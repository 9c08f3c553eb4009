/*
 * Holds the settings of one version: its name, current and portal years, archive flags, an
 * hour-to-unit ratio and a list of fiscal years. Clone builds a separate copy whose Years list
 * holds clones of each FiscalYear. MsgEncode and MsgDecode convert the whole object to and from a
 * message map, with the years stored as an array of encoded FiscalYear maps.
 */
using Analytic.Engine;
using System;
using System.Collections.Generic;

namespace Analytic.Schools
{
    public class VersionProperties : ICloneable, IMsgEncodable
    {
        public string Name { get; set; } = "";

        public int CurrentYear { get; set; }

        public int PortalYear { get; set; }

        public bool IsArchived { get; set; }
        public bool IsAnalyticArchived { get; set; }

        public decimal HourUnitRatio { get; set; }

        public List<FiscalYear> Years { get; set; } = new List<FiscalYear>();


        /// <summary>
        /// Constructor creates an ojbect with default values.
        /// </summary>
        public VersionProperties()
        {
            Clear();
        }


        /// <summary>
        /// Return object to its default state.
        /// </summary>
        public void Clear()
        {
            Name = "";
            CurrentYear = 0;
            PortalYear = 0;
            IsArchived = false;
            IsAnalyticArchived = false;
            HourUnitRatio = 0.0M;
            // Years is emptied in place rather than replaced, so Clone and MsgDecode add to the
            // same list the constructor created.
            Years.Clear();
        }


        /// <summary>
        /// Create a new VersionProperties object that is a copy of this object ... and all children.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public object Clone()
        {
            VersionProperties newObject = new VersionProperties()
            {
                Name = Name,
                CurrentYear = CurrentYear,
                PortalYear = PortalYear,
                IsArchived = IsArchived,
                IsAnalyticArchived = IsAnalyticArchived,
                HourUnitRatio = HourUnitRatio
            };

            // Each fiscal year is cloned rather than shared, so editing a year in the copy leaves
            // this object's years unchanged.
            foreach (FiscalYear year in Years)
            {
                newObject.Years.Add((FiscalYear)year.Clone());
            }

            return newObject;
        }

        public enum VersionTypes
        {
            None,
            Master,
            Host,
            Model
        }


        #region IMsgEncodable Support

        public MsgData MsgEncode()
        {
            MsgDataMap data = new MsgDataMap();
            data.PutValue("Name", Name);
            // Three keys differ from the property names. IsArchived is stored as
            // "VersionArchived", IsAnalyticArchived as "VersionAnalyticArchived" and HourUnitRatio
            // as "HoursPerUnit". MsgDecode must use the same keys.
            data.PutValue("VersionArchived", IsArchived);
            data.PutValue("VersionAnalyticArchived", IsAnalyticArchived);
            data.PutValue("CurrentYear", CurrentYear);
            data.PutValue("PortalYear", PortalYear);
            data.PutValue("HoursPerUnit", HourUnitRatio);
            MsgDataArray yearArray = new MsgDataArray();
            foreach (FiscalYear year in Years)
            {
                yearArray.AddItem(year.MsgEncode());
            }
            data.PutItem("YearArray", yearArray);
            return data;

        }

        public void MsgDecode(MsgData data)
        {
            // Clear runs first, so the years list starts empty and each property's fallback is its
            // default.
            Clear();
            MsgDataMap encoded = data as MsgDataMap;
            if (encoded == null) throw new MsgDataTypeException(GetType().Name);
            Name = encoded.GetValue("Name", Name);
            CurrentYear = encoded.GetValue("CurrentYear", CurrentYear);
            PortalYear = encoded.GetValue("PortalYear", PortalYear);
            IsArchived = encoded.GetValue("VersionArchived", IsArchived);
            IsAnalyticArchived = encoded.GetValue("VersionAnalyticArchived", IsAnalyticArchived);
            HourUnitRatio = encoded.GetValue("HoursPerUnit", HourUnitRatio);
            MsgDataArray yearArray = encoded.GetArray("YearArray");
            // Without a year array the list stays empty; otherwise each element is decoded into a
            // new FiscalYear, in stored order.
            if (yearArray != null)
            {
                foreach (MsgData year in yearArray)
                {
                    FiscalYear newYear = new FiscalYear();
                    newYear.MsgDecode(year);
                    Years.Add(newYear);
                }
            }
        }
        #endregion
    }
}
