/*
 * Maps a From value to a To value for one kind of account field, with a Mapping string, and
 * encodes the field kind as its enum name. Decoding reads that name back by its first four
 * letters, so encode and decode agree on every FieldType.
 */
using System;
using Analytic;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class SacsFieldMapping : IMsgEncodable
	{
		public enum FieldType
		{
			None,
			Fund,
			Resource,
			Year,
			Object,
			Goal,
			Function
		}

		public string From { get; set; } = "";

		public string To { get; set; } = "";

		public string Mapping { get; set; } = "";

		public SacsFieldMapping.FieldType Field { get; set; } = SacsFieldMapping.FieldType.None;

		public SacsFieldMapping()
		{
		}

		public void Clear()
		{
            this.From = "";
			this.To = "";
			this.Mapping = "";
			this.Field = SacsFieldMapping.FieldType.None;
		}

		public MsgData MsgEncode()
		{
            var data = new MsgDataMap();
			data.PutValue("FromValue", this.From);
			data.PutValue("ToValue", this.To);
			data.PutValue("Mapping", this.Mapping);
			data.PutValue("FieldType", SacsFieldMapping.TranslateFieldType(this.Field));
			return data;
		}

		/// <summary>
		/// Clear runs before the type check, so invalid input leaves an empty mapping and then
		/// throws. A missing FieldType key yields None.
		/// </summary>
		public void MsgDecode(MsgData data)
		{
			this.Clear();
			if (!(data is MsgDataMap msgDataMap))
				throw new MsgDataTypeException(this.GetType().Name);
			this.From = msgDataMap.GetValue("FromValue", this.From);
			this.To = msgDataMap.GetValue("ToValue", this.To);
			this.Mapping = msgDataMap.GetValue("Mapping", this.Mapping);
			this.Field = TranslateFieldType(msgDataMap.GetValue("FieldType", ""));
		}

		/// <summary>
		/// Only the first four letters count, compared in lower case: "Resource" becomes "reso" and
		/// gives Resource, and "OBJECTS" gives Object. "Fun" is too short, and anything unmatched,
		/// including "None", gives None.
		/// </summary>
		public static SacsFieldMapping.FieldType TranslateFieldType(string fieldTypeString)
		{
			if (fieldTypeString.Length < 4)
				return SacsFieldMapping.FieldType.None;
			fieldTypeString = fieldTypeString.Substring(0, 4).ToLower();
            switch (fieldTypeString)
            {
                case "fund":
                    return FieldType.Fund;
                case "reso":
                    return FieldType.Resource;
                case "year":
                    return FieldType.Year;
                case "obje":
                    return FieldType.Object;
                case "goal":
                    return FieldType.Goal;
                case "func":
                    return FieldType.Function;
                default:
                    return FieldType.None;
            }
		}

		/// <summary>
		/// The string overload reads these enum names back.
		/// </summary>
		public static string TranslateFieldType(SacsFieldMapping.FieldType fieldType)
            => fieldType.ToString();
	}
}
