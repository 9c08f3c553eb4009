/*
 * Keeps four fixed groups of custom fields (position, employee, job and identification), each with
 * four slots numbered 1 to 4. It converts them to and from a flat MsgDataArray. Clear fills every
 * slot with a default field carrying its group and number, so after construction no slot is null.
 * MsgDecode places each decoded field by its own group and Number, so the order of items in the
 * array does not matter.
 */
using System;
using System.Linq;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class CustomFieldsCollection : ICloneable, IMsgEncodable
    {
        /// <summary>
        /// Slot i holds the field whose Number is i + 1; the length of 4 matches the loops in
        /// Clear, Clone and MsgEncode.
        /// </summary>
        public CustomField[] PositionFields { get; set; } = new CustomField[4];
        public CustomField[] EmployeeFields { get; set; } = new CustomField[4];
        public CustomField[] JobFields { get; set; } = new CustomField[4];
        public CustomField[] IdentificationFields { get; set; } = new CustomField[4];

        public CustomFieldsCollection()
        {
            Clear();
        }
        public object Clone()
        {
            // The constructor has already filled default fields; these are overwritten with
            // per-field copies, so editing a cloned field leaves this collection unchanged.
            var clone = new CustomFieldsCollection();
            for (int i = 0; i < 4; i++)
            {
                clone.PositionFields[i] = (CustomField)this.PositionFields[i].Clone();
                clone.EmployeeFields[i] = (CustomField)this.EmployeeFields[i].Clone();
                clone.JobFields[i] = (CustomField)this.JobFields[i].Clone();
                clone.IdentificationFields[i] = (CustomField)this.IdentificationFields[i].Clone();
            }
            return clone;
        }
        public void Clear()
        {
            // Example: at i = 2 the loop builds field 3 of each group. New instances replace the
            // old ones, so references taken before Clear keep their old values.
            for (int i = 0; i < 4; i++)
            {
                var field = new CustomField
                {
                    Number = i + 1,
                    FieldGroup = CustomFieldGroup.Position
                };
                PositionFields[i] = field;
                field = new CustomField
                {
                    Number = i + 1,
                    FieldGroup = CustomFieldGroup.Employee
                };
                EmployeeFields[i] = field;
                field = new CustomField
                {
                    Number = i + 1,
                    FieldGroup = CustomFieldGroup.Job
                };
                JobFields[i] = field;
                field = new CustomField
                {
                    Number = i + 1,
                    FieldGroup = CustomFieldGroup.Identification
                };
                IdentificationFields[i] = field;
            }
        }
        /// <summary>
        /// Returns a MsgData instance that represents this object.
        /// </summary>
        /// <returns></returns>
        public MsgData MsgEncode()
        {
            // Produces 16 maps interleaved by number: Position 1, Employee 1, Job 1,
            // Identification 1, Position 2, and so on.
            MsgDataArray array = new MsgDataArray();
            for (int i = 0; i < 4; i++)
            {
                array.AddItem(PositionFields[i].MsgEncode());
                array.AddItem(EmployeeFields[i].MsgEncode());
                array.AddItem(JobFields[i].MsgEncode());
                array.AddItem(IdentificationFields[i].MsgEncode());
            }
            return array;
        }
        /// <summary>
        /// Decodes the MsgData instance into this object.
        /// </summary>
        /// <param name="data"></param>
        public void MsgDecode(MsgData data)
        {
            // Non-array data returns quietly with all defaults in place, unlike
            // CustomField.MsgDecode, which throws.
            Clear();
            if (data.Type != MsgDataType.Array)
                return;
            MsgDataArray array = (MsgDataArray)data;
            foreach (MsgDataMap map in array.Cast<MsgDataMap>())
            {
                var field = new CustomField();
                field.MsgDecode(map);
                // Cast throws InvalidCastException on a non-map element. Each item needs a Number
                // from 1 to 4; a missing Number decodes as 0, and index -1 throws
                // IndexOutOfRangeException. An unrecognized group string decodes as Position. A
                // later duplicate overwrites an earlier one, and slots not present keep their
                // defaults.
                switch (field.FieldGroup)
                {
                    case CustomFieldGroup.Employee:
                        EmployeeFields[field.Number - 1] = field;
                        break;
                    case CustomFieldGroup.Job:
                        JobFields[field.Number - 1] = field;
                        break;
                    case CustomFieldGroup.Position:
                        PositionFields[field.Number - 1] = field;
                        break;
                    case CustomFieldGroup.Identification:
                        IdentificationFields[field.Number - 1] = field;
                        break;
                }
            }
        }
        /// <summary>
        /// Gets a field object from the collection.
        /// </summary>
        /// <param name="group"></param>
        /// <param name="number">The field number (from 1 to 4).</param>
        /// <returns></returns>
        public CustomField GetField(CustomFieldGroup group, int number)
        {
            // Converts the 1-based number to an index: GetField(Job, 2) returns JobFields[1].
            // Numbers below 1 return null, while numbers above 4 throw IndexOutOfRangeException.
            number--;
            if (number < 0)
                return null;

            CustomField field;
            switch (group)
            {
                case CustomFieldGroup.Employee:
                    field = EmployeeFields[number];
                    break;
                case CustomFieldGroup.Job:
                    field = JobFields[number];
                    break;
                case CustomFieldGroup.Position:
                    field = PositionFields[number];
                    break;
                case CustomFieldGroup.Identification:
                    field = IdentificationFields[number];
                    break;
                // A group value outside the four known ones yields null.
                default:
                    field = null;
                    break;
            }
            return field;
        }
    }
}
