/*
 * Holds a set of ValueList objects found by name without regard to case, and encodes them as a map
 * with a single ValueListArray entry. The string indexer never returns null: when no list matches,
 * it creates one with that name, adds it and returns it, so a lookup can also change the
 * collection. AddList appends without checking for an existing name. When two lists share a name,
 * the indexer and AddValue both use the first one.
 */
using System.Collections.Generic;
using System.Linq;
namespace Analytic.Engine
{
    public class ValueListCollection : IMsgEncodable
    {
        #region Properties

        /// <summary>
        /// The setter swaps in the supplied list itself, so later Clear, indexer and add calls act
        /// on the caller's list object.
        /// </summary>
        public List<ValueList> ValueLists { get => _valueLists; set => _valueLists = value; }

        public ValueList this[string valueListName]
        {
            get
            {
                foreach (var vl in _valueLists)
                {
                    if (string.Compare(vl.Name, valueListName, true) == 0)
                        return vl;
                }

                var newVl = new ValueList();

                newVl.Name = valueListName;

                _valueLists.Add(newVl);

                return newVl;
            }
        }

        private List<ValueList> _valueLists = new List<ValueList>();

        #endregion Properties

        #region Members

        public ValueListCollection()
        {
            Clear();
        }

        public void Clear()
        {
            _valueLists.Clear();
        }

        public MsgData MsgEncode()
        {
            var map = new MsgDataMap();

            var a = new MsgDataArray();

            foreach (var vl in _valueLists)
            {
                a.AddItem(vl.MsgEncode());
            }

            map.PutItem("ValueListArray", a);

            return map;
        }

        public void MsgDecode(MsgData data)
        {
            Clear();

            if (!(data is MsgDataMap map))
            {
                throw new MsgDataTypeException(GetType().Name);
            }

            // A map without a ValueListArray key decodes to an empty collection instead of
            // failing.
            if (map.ContainsKey("ValueListArray"))
            {
                var a = map.GetArray("ValueListArray");

                if (a != null)
                {
                    foreach (var item in a)
                    {
                        var vl = new ValueList();

                        vl.MsgDecode(item);

                        _valueLists.Add(vl);
                    }
                }
            }
        }

        public ValueList AddList(string valueListName, bool isEditable)
        {
            var vl = new ValueList() { Name = valueListName, Editable = isEditable };
            _valueLists.Add(vl);
            return vl;
        }

        public void AddValue(string valueListName, string valueItem, bool isSystemValue = false)
        {
            // Unknown list names are ignored silently; unlike the indexer, this method never
            // creates a list.
            var vl = _valueLists.FirstOrDefault(x => x.Name.EqualsNoCase(valueListName));
            if (vl == null)
                return;

            vl.Items.Add(new ValueListItem() { Value = valueItem, IsSystemValue = isSystemValue });
        }

        #endregion Members
    }
}
