/*
 * Describes an object group by code, description, group name, From/To range, sort order and credit
 * flag. It converts the group to and from a MsgDataMap in which Code, From and To use the keys
 * RangeCode, RangeFrom and RangeTo. ParseObjectGroupType maps a type word to ObjectGroupType by
 * its leading letters.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
	public class ObjectGroup : IMsgEncodable
	{
		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
		public string Group { get; set; } = "";
		public string From { get; set; } = "";
		public string To { get; set; } = "";
		public string SortOrder { get; set; } = "";
		public bool IsCredit { get; set; }

		public ObjectGroup()
		{
			Clear();
		}

		public void Clear()
		{

			Code = "";
			Description = "";
			Group = "";
			From = "";
			To = "";
			SortOrder = "";
			IsCredit = false;
		}

		public MsgData MsgEncode()
		{
			MsgDataMap map = new MsgDataMap();

			map.PutValue("Group", Group);
			map.PutValue("RangeCode", Code);
			map.PutValue("RangeFrom", From);
			map.PutValue("RangeTo", To);
			map.PutValue("SortOrder", SortOrder);
			map.PutValue("IsCredit", IsCredit);
			map.PutValue("Description", Description);

			return map;
		}

		public void MsgDecode(MsgData data)
		{
			MsgDataMap map = data as MsgDataMap;
			if (map == null)
				throw new MsgDataTypeException(GetType().Name);

			Group = map.GetValue("Group", Group);
			Code = map.GetValue("RangeCode", Code);
			From = map.GetValue("RangeFrom", From);
			To = map.GetValue("RangeTo", To);
			SortOrder = map.GetValue("SortOrder", SortOrder);
			IsCredit = map.GetValue("IsCredit", IsCredit);
			Description = map.GetValue("Description", Description);
		}

		public static ObjectGroupType ParseObjectGroupType(string objectGroupTypeString)
		{
			// The input must be non-null. Anything shorter than two characters gives None, even
			// "i".
			if (objectGroupTypeString.Length < 2)
				return ObjectGroupType.None;

			// Except for the e-types, the first letter alone decides the type, without regard to
			// case, so "Income" and "INx" both give Income.
			switch (objectGroupTypeString.ToLower()[0])
			{
				case 'i': return ObjectGroupType.Income;
				// A second letter 'q', as in "Equity", gives Equity; "Expense" or any other second
				// letter gives Expense.
				case 'e': return (objectGroupTypeString.ToLower()[1] == 'q') ? ObjectGroupType.Equity : ObjectGroupType.Expense;
				case 'a': return ObjectGroupType.Assets;
				case 'l': return ObjectGroupType.Liability;
				default: return ObjectGroupType.None;
			}
		}
	}
}
