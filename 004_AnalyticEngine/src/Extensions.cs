/*
 * Extension helpers that turn text, data-reader cells and query-string values into ints, decimals,
 * doubles, dates and flags, returning a default instead of throwing when a value is missing or
 * unparseable. String and int sequences are packed into a MsgDataArray of scalars and unpacked
 * back into lists, and any IMsgEncodable sequence goes through MsgDataArray.CreateFromObjects. The
 * string parsers strip commas before parsing but the data-reader getters do not, so the same text
 * can convert differently depending on the route. The helpers keep no state, and both routes parse
 * dates with DefaultCulture.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Resources;
using System.Text;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

#nullable enable

namespace Analytic.Engine
{
	public static class Extensions
	{
		#region Encoding

		/// <summary>
		/// Each item becomes a MsgDataScalar holding the string itself; an empty sequence gives an
		/// empty array, which MsgDecode turns back into an empty list.
		/// </summary>
		public static MsgData MsgEncode(this IEnumerable<string> list)
		{
			var array = new MsgDataArray();
			foreach (var item in list)
				array.AddItem(new MsgDataScalar(item));
			return array;
		}

		/// <summary>
		/// Replaces the list's contents: the list is cleared first, so a message that is not an
		/// array leaves the list empty rather than unchanged. Every item must be a MsgDataScalar,
		/// because Cast throws InvalidCastException otherwise.
		/// </summary>
		public static void MsgDecode(this List<string> list, MsgData data)
		{
			list.Clear();
			if (data.Type != MsgDataType.Array) return;
			var array = (MsgDataArray)data;
			foreach (var item in array.Cast<MsgDataScalar>())
			{
				list.Add(item.Data);
			}
		}

		/// <summary>
		/// Ints travel as their ToString text and are read back through ToInt.
		/// </summary>
		public static MsgData MsgEncode(this IEnumerable<int> list)
		{
			var array = new MsgDataArray();
			foreach (var item in list)
				array.AddItem(new MsgDataScalar(item.ToString()));
			return array;
		}

		/// <summary>
		/// Decodes through ToInt, so an item that does not parse becomes 0 and "1,000" becomes
		/// 1000.
		/// </summary>
		public static void MsgDecode(this List<int> list, MsgData data)
		{
			list.Clear();
			if (data.Type != MsgDataType.Array) return;
			var array = (MsgDataArray)data;
			foreach (var item in array.Cast<MsgDataScalar>())
			{
				list.Add(item.Data.ToInt());
			}
		}

		#endregion

		#region String Concatenator

		public static string ToString(this IEnumerable<string> list, char delimiter)
			=> list.ToString(delimiter.ToString());

		/// <summary>
		/// Puts the delimiter only between items, so there is no trailing delimiter: ["a","b","c"]
		/// with ", " gives "a, b, c", one item gives just that item, and an empty sequence gives
		/// "".
		/// </summary>
		public static string ToString(this IEnumerable<string> list, string delimiter)
		{
			var sb = new StringBuilder();
			bool isFirst = true;
			foreach (var item in list)
			{
				if (!isFirst)
					sb.Append(delimiter);
				else
					isFirst = false;
				sb.Append(item);
			}
			return sb.ToString();
		}

		#endregion

		#region List MsgEncode

		public static MsgData MsgEncode(this IEnumerable<IMsgEncodable> items)
			=> MsgDataArray.CreateFromObjects(items);
		
		#endregion

		#region string

		/// <summary>
		/// Handles partially filled strings.
		/// </summary>
		public static string PartialSubstring(this string stringValue, int startIndex, int count)
		{
			// Three cases, traced on "abcdef": start 1, count 3 fits and gives "bcd"; start 4,
			// count 5 overruns, so the tail "ef" is returned; start 6 or more gives "".
			if (stringValue.Length >= startIndex + count) return stringValue.Substring(startIndex, count);
			if (stringValue.Length <= startIndex) return "";
			return stringValue.Substring(startIndex, stringValue.Length - startIndex);
		}

		/// <summary>
		/// Handles partially filled strings.
		/// </summary>
		public static string PartialSubstring(this string stringValue, int startIndex)
		{
			// For "abc", start 3 gives "" through Substring, and start 5 gives "" from the
			// fallback instead of throwing.
			if (stringValue.Length >= startIndex) return stringValue.Substring(startIndex);
			return "";
		}

		/// <summary>
		/// Converts a string to an int. If the string cannot be converted then a default value will be returned. (0 by default).
		/// </summary>
		public static int ToInt(this string stringValue, int defaultValue = 0)
			=> int.TryParse(stringValue.Replace(",", ""), out int value) ? value : defaultValue;

		/// <summary>
		/// Converts a string to an int. If the string cannot be converted then a null value will be returned.
		/// </summary>
		public static int? ToNullableInt(this string stringValue, int? defaultValue = null)
			=> int.TryParse(stringValue.Replace(",", ""), out int value) ? value : defaultValue;

		/// <summary>
		/// Converts a string to a decimal. If the string cannot be converted then a default value will be returned. (0 by default)
		/// </summary>
		public static decimal ToDecimal(this string stringValue, decimal defaultValue = 0)
			=> decimal.TryParse(stringValue.Replace(",", ""), out decimal value) ? value : defaultValue;

		/// <summary>
		/// Converts a string to a double. If the string cannot be converted then a default value will be returned. (0 by default)
		/// </summary>
		public static double ToDouble(this string stringValue, double defaultValue = 0)
			=> double.TryParse(stringValue.Replace(",", ""), out double value) ? value : defaultValue;

		/// <summary>
		/// Converts a string to a DateTime. If the string cannot be converted to a date then a default value is returned.
		/// </summary>
		public static DateTime ToDateTime(this string stringValue, DateTime? defaultValue = null)
			=> DateTime.TryParse(stringValue, DefaultCulture.Value, DateTimeStyles.None, out var date) ? date : defaultValue ?? new DateTime(1900, 1, 1);

		/// <summary>
		/// Case insensitive Contains
		/// </summary>
		public static bool ContainsNoCase(this IEnumerable<string> list, string value)
		{
			// Uses EqualsNoCase, so the match is culture-aware and ignores case. The loop stops at
			// the first hit, and an empty list gives false.
			foreach (string item in list)
				if (item.EqualsNoCase(value)) return true;
			return false;
		}

		/// <summary>
		/// Case insensitive equals.
		/// </summary>
		public static bool EqualsNoCase(this string sourceString, string compareString)
			=> string.Compare(sourceString, compareString, true) == 0;

		/// <summary>
		/// Returns null if the string is null or empty.
		/// </summary>
		public static string? NullIfEmpty(this string? s)
			=> s == null ? null : s.Length == 0 ? null : s;

		/// <summary>
		/// ProperCase uppercases the first letter of each word and lowercases the rest
		/// </summary>
		public static string MakeProperCase(this string s)
		{
			// inWord records whether the previous character continued a word. A letter that starts
			// a word is uppercased, later letters are lowercased, and any non-letter except an
			// apostrophe ends the word. For example, "hELLO-wORLD" gives "Hello-World", and "3rd"
			// gives "3Rd" because a digit does not start a word.
			var sb = new StringBuilder();
			bool inWord = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (!inWord)
				{
					if (char.IsLetter(c))
					{
						inWord = true;
						sb.Append(char.ToUpper(c));
					}
					else
					{
						inWord = false;
						sb.Append(c);
					}
				}
				else if (c == '\'') // special case for "don't"
				{
					// The apostrophe keeps inWord true, so the letter after it is lowercased:
					// "o'neil" becomes "O'neil".
					sb.Append(c);
				}
				else if (char.IsLetter(c))
				{
					sb.Append(char.ToLower(c));
				}
				else
				{
					inWord = false;
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		#endregion

		#region IDataReader

		public static string GetString(this IDataReader reader, string columnName)
		{
			// Convert.ToString turns DBNull into an empty string, so a SQL NULL comes back as "".
			int index = reader.GetOrdinal(columnName);
			return Convert.ToString(reader[index]);
		}

		/// <summary>
		/// Every unreadable value gives 0. true gives 1. A string must parse as a plain int, so
		/// "1,000" gives 0 here, unlike ToInt. DBNull or an out-of-range value makes
		/// Convert.ToInt32 throw, and the catch returns 0.
		/// </summary>
		public static int GetInt(this IDataReader reader, string columnName)
		{
			int index = reader.GetOrdinal(columnName);
			object o = reader[index];
			if (o == null) return 0;
			if (o is bool) return ((bool)o) ? 1 : 0;
			string s = o as string;
			if (s != null)
				return int.TryParse(s, out var value) ? value : 0;
			try
			{
				// Convert.ToInt32 rounds fractions to even, so 2.5 becomes 2 and 3.5 becomes 4.
				return Convert.ToInt32(o);
			}
			catch (Exception)
			{
				return 0;
			}
		}

		/// <summary>
		/// Converts the same way as GetInt, except that null, DBNull, an unparseable string or a
		/// failed conversion gives null instead of 0.
		/// </summary>
		public static int? GetNullableInt(this IDataReader reader, string columnName)
		{
			int index = reader.GetOrdinal(columnName);
			object o = reader[index];
			if (o == null) return null;
			if (o == DBNull.Value) return null;
			if (o is bool) return ((bool)o) ? 1 : 0;
			string s = o as string;
			if(s != null)
			{
				return int.TryParse(s, out var value) ? value : (int?)null;
			}
			try
			{
				return Convert.ToInt32(o);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Falls back to 0 the same way as GetInt. DBNull is not checked here; it ends in the
		/// conversion error that the catch handles.
		/// </summary>
		public static double GetDouble(this IDataReader reader, string columnName)
		{
			int index = reader.GetOrdinal(columnName);
			object o = reader[index];
			if (o == null) return 0;
			if (o is bool) return ((bool)o) ? 1 : 0;
			string s = o as string;
			if(s != null)
			{
				return double.TryParse(s, out var value) ? value : 0;
			}
			try
			{
				return Convert.ToDouble(o);
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public static decimal GetDecimal(this IDataReader reader, string columnName)
		{
			int index = reader.GetOrdinal(columnName);
			object o = reader[index];
			if (o == null) return 0;
			if (o is bool) return ((bool)o) ? 1M : 0M;
			var s = o as string;
			if(s != null)
			{
				return decimal.TryParse(s, out var value) ? value : 0M;
			}
			try
			{
				// Convert.ToDecimal throws on DBNull and on values outside the decimal range, and
				// both cases return 0.
				return Convert.ToDecimal(o);
			}
			catch (Exception)
			{
				return 0;
			}
		}

		/// <summary>
		/// defaultDate, or DateTime.MinValue when none is given, applies only to null and DBNull.
		/// An unparseable string or a failed conversion returns default(DateTime) whatever
		/// defaultDate is.
		/// </summary>
		public static DateTime GetDateTime(this IDataReader reader, string columnName, DateTime? defaultDate = null)
		{
			int index = reader.GetOrdinal(columnName);
			object o = reader[index];
			if (o == null || o is DBNull)
				return defaultDate ?? DateTime.MinValue;
			var s = o as string;
			if(s != null)
			{
				return DateTime.TryParse(s, DefaultCulture.Value, DateTimeStyles.None, out var value)
					? value
					: default(DateTime);
			}
			try
			{
				return Convert.ToDateTime(o);
			}
			catch (Exception)
			{
				return default(DateTime);
			}
		}

		public static DateTime? GetNullableDateTime(this IDataReader reader, string columnName)
		{
			int index = reader.GetOrdinal(columnName);
			object o = reader[index];
			// Only null and DBNull give null; every other cell yields a date, and new DateTime()
			// is used when the value cannot be read.
			if (o == null || o is DBNull) return null;
			DateTime date;
			string s = o as string;
			if(s != null)
			{
				return DateTime.TryParse(s, DefaultCulture.Value, DateTimeStyles.None, out date) ? date : new DateTime();
			}
			try
			{
				return Convert.ToDateTime(o);
			}
			catch (Exception)
			{
				return new DateTime();
			}
		}
		#endregion

		#region bool

		/// <summary>
		/// Handles bool as a bit
		/// </summary>
		public static bool GetBool(this IDataReader reader, string columnName)
		{
			// A string must read "true" or "false" in any case, so "1" gives false. A numeric cell
			// goes through Convert.ToBoolean, where any non-zero value gives true.
			int index = reader.GetOrdinal(columnName);
			object o = reader[index];
			if (o == null || o is DBNull) return false;
			string s = o as string;
			if(s != null)
			{
				return bool.TryParse(s, out var value) ? value : false;
			}
			try
			{
				return Convert.ToBoolean(o);
			}
			catch (Exception)
			{
				return false;
			}
		}

		#endregion

		#region NameValueCollection

		public static int GetInt(this NameValueCollection collection, string key, int defaultValue = 0) =>
			(collection[key] ?? "").ToInt(defaultValue);

		public static double GetDouble(this NameValueCollection collection, string key, int defaultValue = 0) =>
			(collection[key] ?? "").ToDouble(defaultValue);

		#endregion

		#region DbParameterCollection

		/// <summary>
		/// The parameter is built by command's CreateParameter but added to collection, so pass the
		/// command that owns that collection.
		/// </summary>
		public static void AddWithValue(this DbParameterCollection collection, DbCommand command, string key, object value)
		{
			var param = command.CreateParameter();
			param.ParameterName = key; ;
			param.Value = value;
			collection.Add(param);
		}

		#endregion

		#region Decimal

		/// <summary>
		/// Allows up to 30 optional decimal digits, so trailing zeros and a bare point are dropped:
		/// 1.500m gives "1.5" and 2.000m gives "2". No group separators are added.
		/// </summary>
		public static string ToTrimString(this decimal value) =>
			value.ToString("0.##############################");

		/// <summary>
		/// Rounds to 12 decimal places, with halves going away from zero: 0.0000000000005m becomes
		/// 0.000000000001m and -0.0000000000005m becomes -0.000000000001m.
		/// </summary>
		public static decimal BasicRound(this decimal value) =>
			decimal.Round(value, 12, MidpointRounding.AwayFromZero);

		#endregion
	}
}
