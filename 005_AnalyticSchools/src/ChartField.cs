/*
 * Describes one segment of a chart of accounts: its ID, names, code and a character pattern whose
 * length is the segment's width. Chart decides the Position of each field, and CompareTo orders
 * fields by that position and then by width. Encoding covers the descriptive properties but not
 * Position or Rows, and the standard field type is sent as its enum name and read back through
 * ConvertStdType. IsPatternMatch checks one piece of an account string against the pattern.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;


namespace Analytic.Schools
{
    public class ChartField : IComparable, IMsgEncodable
    {
        public int              ID { get; set; }
        public int?             BaseFieldID { get; set; }
        /// <summary>
        /// Width comes entirely from Pattern, so an empty pattern gives a zero-width field.
        /// </summary>
        public int              Length
        {
            get { return Pattern.Length; }
        }
        public ChartStandardFieldType StandardFieldType { get; set; }
        public string           Name { get; set; } = "";
        public string           Abbreviation { get; set; } = "";
        public string           Pattern { get; set; } = "";
        public string           Code { get; set; } = "";
        public bool             IsBaseField { get; set; } = true;
        /// <summary>
        /// The -1 initializer is replaced right away, since the constructor's Clear sets Position
        /// to 0.
        /// </summary>
        public int              Position { get; set; } = -1;

        public List<ChartValue> Rows { get; set; } = new List<ChartValue>();


        public ChartField()
        {
            Clear();
        }

        public void Clear()
        {
            ID = 0;
            Abbreviation = "";
            Position = 0;
            BaseFieldID = null;
            Code = "";
            IsBaseField = true;
            Name = "";
            Pattern = "";
            StandardFieldType = ChartStandardFieldType.None;
        }

        /// <summary>
        /// Orders by Position, then by Length; anything that is not a ChartField, null included,
        /// compares as less than this field.
        /// </summary>
        public int CompareTo(object obj)
        {
            ChartField field = obj as ChartField;

            if (field != null)
            {
                if (this.Position == field.Position && Length == field.Length)
                {
                    return 0;
                }
                else if (this.Position < field.Position || (this.Position == field.Position && Length < field.Length))
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return -1;
            }
        }


        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();

            map.PutValue("ID", ID);
            map.PutValue("Name", Name);
            map.PutValue("Abbreviation", Abbreviation);
            map.PutValue("Pattern", Pattern);
            map.PutValue("Code", Code);
            map.PutValue("BaseFieldID", BaseFieldID);
            // Written as the enum's name, so ConvertStdType must recognise the first four letters
            // of every name it needs to read back.
            map.PutValue("StandardFieldType", StandardFieldType.ToString());
            map.PutValue("IsBaseField", IsBaseField);

            return map;
        }


        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap map = data as MsgDataMap;

            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            ID = map.GetValue("ID", ID);
            Name = map.GetValue("Name", Name);
            Abbreviation = map.GetValue("Abbreviation", Abbreviation);
            Pattern = map.GetValue("Pattern", Pattern);
            Code = map.GetValue("Code", Code);
            BaseFieldID = map.GetValue("BaseFieldID", BaseFieldID);
            IsBaseField = map.GetValue("IsBaseField", IsBaseField);

            string stdType = map.GetValue("StandardFieldType", "");
            StandardFieldType = ConvertStdType(stdType);
        }


        /// <summary>
        /// Matches on the first four characters ignoring case, so "Function" maps to Function
        /// through "FUNC", while "Fund" takes the earlier Fund branch. Inputs shorter than four
        /// characters and unknown prefixes give None.
        /// </summary>
        public static ChartStandardFieldType ConvertStdType(string type)
        {
            if (type.Length < 4)
                return ChartStandardFieldType.None;

            if (String.Compare(type.Substring(0, 4), "Fund", true) == 0)
                return ChartStandardFieldType.Fund;

            else if (String.Compare(type.Substring(0, 4), "OBJE", true) == 0)
                return ChartStandardFieldType.Object;

            else if (String.Compare(type.Substring(0, 4), "PROG", true) == 0)
                return ChartStandardFieldType.Program;

            else if (String.Compare(type.Substring(0, 4), "LOCA", true) == 0)
                return ChartStandardFieldType.Location;

            else if (String.Compare(type.Substring(0, 4), "RESO", true) == 0)
                return ChartStandardFieldType.Resource;

            else if (String.Compare(type.Substring(0, 4), "Goal", true) == 0)
                return ChartStandardFieldType.Goal;

            else if (String.Compare(type.Substring(0, 4), "FUNC", true) == 0)
                return ChartStandardFieldType.Function;

            else if (String.Compare(type.Substring(0, 4), "Year", true) == 0)
                return ChartStandardFieldType.Year;

            else if (String.Compare(type.Substring(0, 4), "RESP", true) == 0)
                return ChartStandardFieldType.Responsibility;

            else if (String.Compare(type.Substring(0, 4), "CONT", true) == 0)
                return ChartStandardFieldType.Control;

            else if (String.Compare(type.Substring(0, 4), "Mana", true) == 0)
                return ChartStandardFieldType.Manager;

            else
                return ChartStandardFieldType.None;
        }


        /// <summary>
        /// The piece must be exactly as long as the pattern. A '9' position takes a digit, an 'X'
        /// position takes a letter or digit, and either also accepts '-'; any other pattern
        /// character fails. With pattern "99X", "12A" and "1-A" pass and "AB1" fails. An empty
        /// pattern matches an empty piece.
        /// </summary>
        public bool IsPatternMatch(string accountPartString)
        {
            if (accountPartString.Length != Pattern.Length)
                return false;

            //Iterate a char at a time
            for (int i = 0; i < Length; i++)
            {
                //If the space is digit then compare to digit
                if (Pattern[i] == '9')
                {
                    // If there is digit in byte posn. however, if the character is a dash then allow it to pass
                    if (!char.IsDigit(accountPartString[i]) && accountPartString[i] != '-')
                        return false;
                }
                else if (Pattern[i] == 'X')
                {
                    // If there is letter or digit in byte posn. however, if the character is a dash then allow it to pass
                    if (!char.IsLetterOrDigit(accountPartString[i]) && accountPartString[i] != '-')
                        return false;
                }
                else
                {
                    // Not defined format
                    return false;
                }
            }

            // No mismatch found and all patterns passed
            return true;
        }
    }
}
