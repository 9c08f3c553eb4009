/*
 * Holds a named list of ValueListItem entries plus an Editable flag. It round-trips through
 * MsgData as a map holding Name, Editable and an ItemArray of encoded items. MsgDecode clears the
 * list before it checks the input type, so input that is not a map throws and leaves an emptied
 * list.
 */
using System.Collections.Generic;

namespace Analytic.Engine
{
    public class ValueList : IMsgEncodable
    {
        #region Properties

        public bool Editable { get; set; }

        public string Name { get; set; } = "";

        public List<ValueListItem> Items { get; set; } = new List<ValueListItem>();

        #endregion Properties

        #region Members

        public ValueList()
        {
            Clear();
        }

        public void Clear()
        {
            Name = "";
            Editable = false;
            Items.Clear();
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            map.PutValue("Name", Name);
            map.PutValue("Editable", Editable);

            var a = new MsgDataArray();

            foreach (var vl in Items)
            {
                a.AddItem(vl.MsgEncode());
            }

            map.PutItem("ItemArray", a);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            if (!(data is MsgDataMap map))
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            // The second argument is the value that Clear has just reset, an empty Name and a
            // false Editable.
            Name = map.GetValue("Name", Name);
            Editable = map.GetValue("Editable", Editable);

            var a = map.GetArray("ItemArray");

            if (a != null)
            {
                // Each array element is decoded by a new ValueListItem, and a non-map element
                // throws from there, leaving only the items added before it.
                foreach (var item in a)
                {
                    var vli = new ValueListItem();

                    vli.MsgDecode(item);

                    Items.Add(vli);
                }
            }
        }

        public bool ContainsValue(string value)
        {
            foreach (var item in Items)
            {
                // Matching ignores case, so an item "Red" matches "red"; the loop returns at the
                // first match, and an empty Items list gives false.
                if (string.Compare(item.Value, value, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion Members
    }
}
