/*
 * Defines one extra-pay item with audit fields, retirement handling flags, a type and a list of
 * rate sets, and carries it through message maps. The type crosses the wire as text: MsgEncode
 * writes the enum name and MsgDecode reads it back through the string TranslateType. That overload
 * goes by the first three letters, so every enum name parses back to itself. Rate sets are encoded
 * one map each into "RateSetArray". On decode they become fresh RateSet objects, which are then
 * passed to DateUtilities.PrepareDateItems.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class ExtraPay : IMsgEncodable
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public DateTime Timestamp { get; set; }
        public string UserID { get; set; } = "";
        public int FormulaID { get; set; }
        public ExtraPayType Type { get; set; }
        public string RetirementType { get; set; } = "";
        public bool ExcludeRetirement { get; set; }
        public bool ExcludeStatutory { get; set; }

        /// <summary>
        /// The initializer runs before either constructor body, so RateSets exists when Clear or
        /// MsgDecode first empties it.
        /// </summary>
        public List<RateSet> RateSets { get; set; } = new List<RateSet>();

        public ExtraPay()
        {
            Clear();
        }
        
        /// <summary>
        /// This constructor skips Clear, but MsgDecode calls it first, so the object starts from
        /// the same defaults either way.
        /// </summary>
        public ExtraPay(MsgData data)
        {
            MsgDecode(data);
        }
        
        public static ExtraPayType TranslateType(string typeString)
        {
            // Fewer than three characters, including an empty string, gives None. A null string
            // would throw here on Length.
            if (typeString.Length < 3)
            {
                return ExtraPayType.None;
            }
            
            // Only the first three letters matter, case-insensitively, so "Longevity", "lon" and
            // "Long term" all give Longevity. The display strings from the other overload map back
            // too, for example "Professional Growth" through "PRO".
            typeString = typeString.Substring(0, 3);

            typeString = typeString.ToUpper();

            if (typeString == "DEG")
            {
                return ExtraPayType.Degree;
            }
            else if (typeString == "LON")
            {
                return ExtraPayType.Longevity;
            }
            else if (typeString == "STI")
            {
                return ExtraPayType.Stipend;
            }
            else if (typeString == "VAC")
            {
                return ExtraPayType.Vacation;
            }
            else if (typeString == "PRO")
            {
                return ExtraPayType.ProfessionalGrowth;
            }
            else if (typeString == "EMP")
            {
                return ExtraPayType.EmpStipend;
            }
            else if (typeString == "ALL")
            {
                return ExtraPayType.AllPositions;
            }

            // Any other prefix gives None, including "NON" from the enum name None.
            return ExtraPayType.None;
        }

        /// <summary>
        /// Gives display text with spaces, not the enum name that MsgEncode writes. None and any
        /// value not listed give an empty string.
        /// </summary>
        public static string TranslateType(ExtraPayType type)
        {
            switch (type)
            {
                case ExtraPayType.AllPositions:
                    {
                        return "All Positions";
                    }
                case ExtraPayType.Degree:
                    {
                        return "Degree";
                    }
                case ExtraPayType.EmpStipend:
                    {
                        return "Emp Stipend";
                    }
                case ExtraPayType.Longevity:
                    {
                        return "Longevity";
                    }
                case ExtraPayType.ProfessionalGrowth:
                    {
                        return "Professional Growth";
                    }
                case ExtraPayType.Stipend:
                    {
                        return "Stipend";
                    }
                case ExtraPayType.Vacation:
                    {
                        return "Vacation";
                    }
                case ExtraPayType.None:
                    {
                        return "";
                    }
            }

            return "";
        }
        
        public override string ToString()
        {
            return Name;
        }

        public void Clear()
        {
            Name = "";
            Description = "";
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
            FormulaID = 0;
            RetirementType = "";
            Type = ExtraPayType.None;
            
            RateSets.Clear();

            ExcludeRetirement = false;
            ExcludeStatutory = false;
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            map.PutValue("Name", Name);
            map.PutValue("Description", Description);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);
            map.PutValue("FormulaID", FormulaID);
            map.PutValue("RetirementType", RetirementType);
            map.PutValue("ExcludeRetirement", ExcludeRetirement);
            map.PutValue("ExcludeStatutory", ExcludeStatutory);
            // Type is written as the enum name, for example "EmpStipend", which TranslateType
            // reads back through "EMP".
            map.PutValue("Type", Type.ToString());
            
            // The array is written even when RateSets is empty, so the key is always present in
            // encoded output.
            var array = new MsgDataArray();

            foreach (var rateSet in RateSets)
            {
                array.AddItem(rateSet.MsgEncode());
            }

            map.PutItem("RateSetArray", array);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            var map = data as MsgDataMap;
            
            if (map == null)
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            Name = map.GetValue("Name", Name);
            Description = map.GetValue("Description", Description);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
            FormulaID = map.GetValue("FormulaID", FormulaID);
            RetirementType = map.GetValue("RetirementType", RetirementType);
            ExcludeRetirement = map.GetValue("ExcludeRetirement", ExcludeRetirement);
            ExcludeStatutory = map.GetValue("ExcludeStatutory", ExcludeStatutory);
            // A missing "Type" key supplies "" as the fallback, which TranslateType turns into
            // None.
            Type = TranslateType(map.GetValue("Type", ""));
            
            RateSets.Clear();

            var array = map.GetArray("RateSetArray");

            if (array != null)
            {
                foreach (var data_ in array)
                {
                    var rateSet = new RateSet();
                    rateSet.MsgDecode(data_);
                    RateSets.Add(rateSet);
                }

                // PrepareDateItems runs only when an array was present. Without one, RateSets
                // stays empty and is not passed to it.
                DateUtilities.PrepareDateItems(RateSets);
            }
        }
    }
}
