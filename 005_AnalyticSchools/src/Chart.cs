/*
 * Holds the fields of a chart of accounts and works out how an account string is divided among
 * them. Base fields, taken in list order, are laid end to end; their summed pattern lengths give
 * AccountLength, and each non-base field borrows the position of the field its BaseFieldID names.
 * ComputeAccountVariables rebuilds this layout and sorts the fields, and MsgDecode and the lazy
 * AccountLength getter both call it. Fields are encoded with MsgEncode; their value rows travel
 * separately through MsgEncodeRows and MsgDecodeRows and are attached to fields by ID, so fields
 * must be loaded before rows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class Chart : IMsgEncodable
    {
        string              _userID = "";
        DateTime            _timestamp;

        /// <summary>
        /// -1 marks the account layout as not yet computed; AccountLength computes it on first
        /// read.
        /// </summary>
        int                 _accountLength = -1;

        /// <summary>
        /// Holds the same ChartField objects that are in _chartFields, not copies, so positions set
        /// through one list show in the other.
        /// </summary>
        List<ChartField>    _accountFields = new List<ChartField>();
        List<ChartField>    _chartFields = new List<ChartField>();




        public string UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        public DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        public List<ChartField> ChartFields
        {
            get { return _chartFields; }
            set { _chartFields = value; }
        }

        public List<ChartField> AccountFields
        {
            get { return _accountFields; }
            set { _accountFields = value; }
        }

        public int AccountLength
        {
            get
            {
                if (_accountLength < 0)
                    ComputeAccountVariables();

                return _accountLength;
            }
        }


        public Chart()
        {
        }


        public void Clear()
        {
            _userID = "";
            _timestamp = new DateTime();

            _accountFields.Clear();
            _chartFields.Clear();
            _accountLength = -1;
        }

        public void DeleteAllFields()
        {
            _accountFields.Clear();
            _chartFields.Clear();
        }

        public void DeleteAllRows()
        {
            foreach (ChartField field in ChartFields)
                field.Rows.Clear();
        }

        public void DeleteAcctVariables()
        {
            _accountFields.Clear();
            _accountLength = -1;

            foreach (ChartField field in ChartFields)
                field.Position = 0;
        }


        /// <summary>
        /// Returns the first field whose code matches ignoring case, or null when none does.
        /// </summary>
        public ChartField GetChartField(string fieldCode)
        {
            foreach (ChartField field in ChartFields)
            {
                if (String.Compare(field.Code, fieldCode, true) == 0)
                    return field;
            }

            return null;
        }

        public ChartField GetChartFieldByName(string fieldName)
        {
            foreach (ChartField field in ChartFields)
            {
                if (String.Compare(field.Name, fieldName, true) == 0)
                    return field;
            }

            return null;
        }

        public ChartField GetAcctField(int index)
        {
            return _accountFields[index];
        }

        public ChartField GetStandardField(ChartStandardFieldType fieldType)
        {
            return ChartFields.FirstOrDefault(x => x.StandardFieldType == fieldType);
        }

        /// <summary>
        /// An index of -1 appends; any other index goes to List.Insert, which throws when it is
        /// outside 0 to Count.
        /// </summary>
        public void InsertField(int index, ChartField field)
        {
            if (index == -1)
                _chartFields.Add(field);
            else
                _chartFields.Insert(index, field);
        }

        public void AddField(ChartField field)
        {
            _chartFields.Add(field);
        }

        /// <summary>
        /// Looks the field up by code among the chart fields; an unknown code changes nothing.
        /// </summary>
        public void InsertAcctField(int index, string fieldcode)
        {
            ChartField field = GetChartField(fieldcode);

            if (field == null)
                return;

            if (index == -1)
                _accountFields.Add(field);
            else
                _accountFields.Insert(index, field);
        }

        public void AddAcctField(string fieldCode)
        {
            ChartField field = GetChartField(fieldCode);

            if (field == null)
                return;

            _accountFields.Add(field);
        }

        protected void SortFields()
        {
            _chartFields.Sort();
        }


        /// <summary>
        /// Cuts the account into one piece per account field, in account order, with start
        /// advancing by each field's length: for lengths 2, 4 and 3 the pieces begin at offsets 0,
        /// 2 and 6.
        /// </summary>
        public List<string> PartitionAccountString(string account)
        {
            List<string> partString = new List<string>();

            int start = 0;
            foreach (ChartField field in AccountFields)
            {
                string part = "";
                part = account.PartialSubstring(start, field.Length);
                partString.Add(part);

                start += field.Length;
            }

            return partString;
        }


        /// <summary>
        /// Only the chart fields are written; UserID, Timestamp, the account layout and the rows
        /// are not, and the layout is rebuilt by MsgDecode.
        /// </summary>
        public MsgData MsgEncode()
        {
            MsgDataMap map = new MsgDataMap();
            MsgDataArray array = new MsgDataArray();


            foreach (ChartField field in _chartFields)
                array.AddItem(field.MsgEncode());

            map.PutItem("ChartFieldArray", array);

            return map;
        }


        public void MsgDecode(MsgData data)
        {
            Clear();

            MsgDataMap map = data as MsgDataMap;

            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            MsgDataArray array = map.GetArray("ChartFieldArray");

            if (array != null)
            {
                // Cast throws InvalidCastException if any array item is not a MsgDataMap.
                foreach (MsgDataMap fieldMap in array.Cast<MsgDataMap>())
                {
                    ChartField field = new ChartField();
                    field.MsgDecode(fieldMap);
                    _chartFields.Add(field);
                }
            }

            ComputeAccountVariables();
        }



        /// <summary>
        /// Resets every position to 0 and rebuilds the account field list from scratch, so it can
        /// be rerun. Base fields get consecutive positions in their current list order: patterns of
        /// lengths 2, 4 and 3 give positions 0, 2 and 6 and an AccountLength of 9.
        /// </summary>
        public void ComputeAccountVariables()
        {
            DeleteAcctVariables();

            int position = 0;

            foreach (ChartField field in _chartFields)
            {
                if (field.IsBaseField)
                {
                    _accountFields.Add(field);
                    field.Position = position;
                    position += field.Length;
                }
            }

            _accountLength = position;


            foreach (ChartField field in ChartFields.Where(x => x.IsBaseField == false))
            {
                // A non-base field takes the position of the field whose ID equals its
                // BaseFieldID, or 0 when there is none; this must follow the base pass so those
                // positions are already set.
                field.Position = _chartFields.FirstOrDefault(x => x.ID == field.BaseFieldID)?.Position ?? 0;
            }

            // Sorting by position, then length, puts base fields in account order and places each
            // dependent field after a shorter field at the same position.
            SortFields();
        }



        // Row functions

        public MsgData MsgEncodeRows()
        {
            MsgDataArray array = new MsgDataArray();

            foreach (ChartField field in _chartFields)
            {
                foreach (ChartValue row in field.Rows)
                    array.AddItem(row.MsgEncode());
            }

            return array;
        }

        public void MsgDecodeRows(MsgData data)
        {
            // Rows are cleared even when the input turns out not to be an array, so bad input
            // leaves every field with no rows.
            DeleteAllRows();

            if (data.Type != MsgDataType.Array)
                return;

            MsgDataArray array = (MsgDataArray)data;

            foreach (MsgData itemData in array)
            {
                ChartValue row = new ChartValue();
                row.MsgDecode(itemData);

                // A row whose FieldID matches no loaded field is dropped.
                ChartField field = ChartFields.FirstOrDefault(x => x.ID == row.FieldID);
                if (field != null)
                    field.Rows.Add(row);
            }

            foreach (ChartField field in ChartFields)
                field.Rows = field.Rows.OrderBy(x => x.Value).ToList();
        }
    }
}
