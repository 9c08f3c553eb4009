using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    /// <summary>
    /// Class to hold the information about a custom field.
    /// </summary>
    public class CustomField : ICloneable, IMsgEncodable
    {
        /// <summary>
        /// Gets the custom field group.
        /// </summary>
        public CustomFieldGroup FieldGroup { get; set; }
        /// <summary>
        /// Gets the number (value from 1 to 4).
        /// </summary>
        public int Number { get; set; }
        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        public CustomFieldDatatype Datatype { get; set; }
        /// <summary>
        /// Gets or sets the caption of the field.
        /// </summary>
        public string Caption { get; set; } = "";
        /// <summary>
        /// Gets or sets the state of the field.
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// Gets or sets the list values for a CustomFieldDatatype.List field.
        /// </summary>
        public string ValueList { get; set; } = "";
        /// <summary>
        /// Gets or sets the read-only state of the value.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Initializeds an instance of this class.
        /// </summary>
        public CustomField()
        {
            Clear();
        }
        public object Clone()
        {
            var clone = (CustomField)this.MemberwiseClone();
            return clone;
        }
        public void Clear()
        {
            FieldGroup = CustomFieldGroup.Position;
            Number = 0;
            Datatype = CustomFieldDatatype.Text;
            Caption = "";
            IsActive = false;
            ValueList = "";
            IsReadOnly = false;
        }
        /// <summary>
        /// Returns a MsgData instance that represents this object.
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();
            map.PutValue("FieldGroup", FieldGroup.ToString());
            map.PutValue("Number", Number);
            map.PutValue("Datatype", Datatype.ToString());
            map.PutValue("IsActive", IsActive);
            map.PutValue("Caption", Caption);
            map.PutValue("ListValues", ValueList);
            map.PutValue("IsReadOnly", IsReadOnly);
            return map;
        }
        /// <summary>
        /// Decodes the MsgData instance into this object.
        /// </summary>
        /// <param name="data"></param>
        public void MsgDecode(MsgData data)
        {
            if (!(data is MsgDataMap))
                throw new MsgDataTypeException(GetType().Name);

            var map = (MsgDataMap)data;
            string groupString = map.GetValue("FieldGroup", "Position");
            if (groupString.Length > 0)
            {
                switch (groupString.ToUpper()[0])
                {
                    case 'E':
                        FieldGroup = CustomFieldGroup.Employee;
                        break;
                    case 'J':
                        FieldGroup = CustomFieldGroup.Job;
                        break;
                    case 'I':
                        FieldGroup = CustomFieldGroup.Identification;
                        break;
                    default:
                        FieldGroup = CustomFieldGroup.Position;
                        break;
                }
            }
            else
                FieldGroup = CustomFieldGroup.Position;
            Number = map.GetValue("Number", Number);
            var typeString = map.GetValue("Datatype", "Text");
            Datatype = (CustomFieldDatatype)Enum.Parse(typeof(CustomFieldDatatype), typeString);
            IsActive = IsActive = map.GetValue("IsActive", IsActive);
            Caption = Caption = map.GetValue("Caption", Caption);
            ValueList = map.GetValue("ListValues", "");
            IsReadOnly = IsReadOnly = map.GetValue("IsReadOnly", IsReadOnly);
        }
    }
}
