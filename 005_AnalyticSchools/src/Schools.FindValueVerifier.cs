/*
 * Checks search text typed into integer, numeric and date fields. An entry is either a range
 * "a...b" or one or more clauses joined by "|", and each clause may start with a comparison
 * operator. Each Verify method splits the entry into clauses, rejects ranges that also use "|" or
 * operators, strips any operator, rejects "==", and parses the rest. It returns false with a
 * message for the first bad clause, and an empty entry is always valid.
 */
using System;
using System.Collections.Generic;
using Analytic.Engine;

namespace Analytic.Schools {
	/// <summary>
	/// Utilities for verifying find values
	/// </summary>
	public static class FindValueVerifier {
		private static string RangeDelimiter = "...";
		private static string OrDelimiter = "|";

		/// <summary>
		/// Two-character operators are tested before single ones, so "&lt;=5" yields "&lt;=" and
		/// "5" rather than "&lt;" and "=5". When no operator leads the text, it returns false and
		/// leaves op and value untouched.
		/// </summary>
		private static bool GetOperator(string valueEntered, ref string op, ref string value) {
			if (valueEntered.Length == 0) {
				return false;
			}

			if (valueEntered.Length >= 2) {
				string op2 = valueEntered.Substring(0, 2);
				if (op2 == "<=" || op2 == "==" || op2 == ">=") {
					op = op2;
					value = valueEntered.Substring(op.Length);
					return true;
				}
			}

			if (valueEntered.Length >= 1) {
				string op1 = valueEntered.Substring(0, 1);
				if (op1 == "<" || op1 == ">" || op1 == "=" || op1 == "~") {
					op = op1;
					value = valueEntered.Substring(op.Length);
					return true;
				}
			}

			return false;
		}
		private static List<string> GetOrClauses(string valueEntered) {
			// Empty pieces are dropped, so "1||2|" gives ["1", "2"] and an entry made only of "|"
			// gives no clauses at all.
			string[] split = valueEntered.Split(new string[] { OrDelimiter }, StringSplitOptions.RemoveEmptyEntries);
			return new List<string>(split);
		}

		private static bool IsRangedSearch(string valueEntered) {
			return valueEntered.IndexOf(RangeDelimiter) != -1;
		}
		/// <summary>
		/// Both halves around the first "..." must be free of "|" and must not begin with an
		/// operator, and "~" counts as an operator here. An entry without "..." passes unchanged.
		/// </summary>
		private static bool CheckRangedValidity(string valueEntered, out string errorMessage) {
			errorMessage = "";

			if (IsRangedSearch(valueEntered)) {
				//Ranged search
				int pos = valueEntered.IndexOf(RangeDelimiter);
				string rangeBegin = valueEntered.Substring(0, pos);
				string rangeEnd = valueEntered.Substring(pos + RangeDelimiter.Length);

				//Verify "or" character is not present
				if (GetOrClauses(rangeBegin).Count > 1) {
					errorMessage = "If you use a ranged search (\"...\"), you cannot use the OR operator (\"|\").";
					return false;
				}

				if (GetOrClauses(rangeEnd).Count > 1) {
					errorMessage = "If you use a ranged search (\"...\"), you cannot use the OR operator (\"|\").";
					return false;
				}

				//Verify no operators are used
				string clauseOp = "";
				string clauseValue = "";
				if (GetOperator(rangeBegin, ref clauseOp, ref clauseValue)) {
					errorMessage = "If you use a ranged search (\"...\"), you cannot use a comparison operator (<, <=, >, etc.).";
					return false;
				}

				if (GetOperator(rangeEnd, ref clauseOp, ref clauseValue)) {
					errorMessage = "If you use a ranged search (\"...\"), you cannot use a comparison operator (<, <=, >, etc.).";
					return false;
				}
			}

			return true;
		}
		/// <summary>
		/// Splits at the first "..." only, so "1...5...9" gives "1" and "5...9", and the second
		/// half then fails parsing.
		/// </summary>
		private static List<string> GetRangeClauses(string valueEntered) {
			List<string> result = new List<string>();

			int pos = valueEntered.IndexOf(RangeDelimiter);
			if (pos == -1) {
				return null;
			}
			string rangeBegin = valueEntered.Substring(0, pos);
			string rangeEnd = valueEntered.Substring(pos + RangeDelimiter.Length);

			result.Add(rangeBegin);
			result.Add(rangeEnd);
			return result;
		}

		/// <summary>
		/// Verify field value, where the field may contain "...", "|",  or
		/// ranges of values for searching purposes.
		/// </summary>
		public static bool VerifyIntField(string valueEntered, string fieldName, out string errorMessage) {
			errorMessage = "";

			if (valueEntered.Length == 0) {
				return true;
			}

			List<string> verifyClauses = null;

			if (IsRangedSearch(valueEntered)) {
				if (!CheckRangedValidity(valueEntered, out errorMessage)) {
					return false;
				}
				//Ranged search
				verifyClauses = GetRangeClauses(valueEntered);
				if (verifyClauses == null) {
					return false;
				}
			} else {
				//Could have an "or" clause, break them up and check them individually.
				verifyClauses = GetOrClauses(valueEntered);
				if (verifyClauses == null) {
					return false;
				}
			}
			
			
			//Check that the clauses are valid integers
			foreach (string clause in verifyClauses) {
				string clauseOp = "";
				// Spaces are removed here only for clauses without an operator. When GetOperator
				// finds one, it replaces this value with the raw remainder, and int.TryParse
				// accepts the white space around it.
				string clauseValue = clause.Replace(" ", "");

				GetOperator(clause, ref clauseOp, ref clauseValue);

				if (clauseOp == "==") {
					errorMessage = "The == operator cannot be used for integer fields.";
					return false;
				}

				int intValue = 0;
				if (!int.TryParse(clauseValue, out intValue)) {
					errorMessage = "\"" + clauseValue + "\" is not a valid integer.";
					return false;
				}
				// Values up to one billion in magnitude pass even though int holds more, so
				// "2000000000" parses but is rejected here.
				if (Math.Abs(intValue) > 1000000000) {
					errorMessage = "\"" + clauseValue + "\" is too large of a number.";
					return false;
				}
			}

			return true;
		}
		public static bool VerifyDoubleField(string valueEntered, string fieldName, out string errorMessage) {
			errorMessage = "";

			if (valueEntered.Length == 0) {
				return true;
			}

			List<string> verifyClauses = null;

			if (IsRangedSearch(valueEntered)) {
				if (!CheckRangedValidity(valueEntered, out errorMessage)) {
					return false;
				}
				//Ranged search
				verifyClauses = GetRangeClauses(valueEntered);
				if (verifyClauses == null) {
					return false;
				}
			} else {
				//Could have an "or" clause, break them up and check them individually.
				verifyClauses = GetOrClauses(valueEntered);
				if (verifyClauses == null) {
					return false;
				}
			}

			
			//Check that the clauses are valid numbers
			foreach (string clause in verifyClauses) {
				string clauseOp = "";
				string clauseValue = clause;

				GetOperator(clause, ref clauseOp, ref clauseValue);

				// Unlike the integer check, spaces are removed after the operator is taken off, so
				// "> 1 000" is parsed as "1000".
				clauseValue = clauseValue.Replace(" ", "");

				if (clauseOp == "==") {
					errorMessage = "The == operator cannot be used for numeric fields.";
					return false;
				}
				
				//Check that the clauses are valid numbers
				double numericValue = 0;
				if (!double.TryParse(clauseValue, out numericValue)) {
					errorMessage = "\"" + clauseValue + "\" is not a valid numeric search term.";
					return false;
				}
				// The limit here is one hundred million, and double.TryParse follows the current
				// culture's number format.
				if (Math.Abs(numericValue) > 100000000) {
					errorMessage = "\"" + clauseValue + "\" is too large of a number.";
					return false;
				}
			}

			return true;
		}
		public static bool VerifyDateField(string valueEntered, string fieldName, out string errorMessage) {
			errorMessage = "";

			if (valueEntered.Length == 0) {
				return true;
			}

			List<string> verifyClauses = null;

			if (IsRangedSearch(valueEntered)) {
				if (!CheckRangedValidity(valueEntered, out errorMessage)) {
					return false;
				}
				verifyClauses = GetRangeClauses(valueEntered);
			} else {
				//Could have an "or" clause, break them up and check them individually.
				verifyClauses = GetOrClauses(valueEntered);
			}

			if (verifyClauses == null) {
				return false;
			}
			
			//Check that the clauses are valid dates
			foreach (string clause in verifyClauses) {
				string clauseOp = "";
				string clauseValue = clause;

				// Date clauses keep their inner spaces and are parsed using DefaultCulture.Value.
				// Any operator other than "==", including "~", is accepted.
				GetOperator(clause, ref clauseOp, ref clauseValue);

				if (clauseOp == "==") {
					errorMessage = "The == operator cannot be used for date fields.";
					return false;
				}

				DateTime result;
				if (!DateTime.TryParse(clauseValue, DefaultCulture.Value, System.Globalization.DateTimeStyles.None, out result)) {
					errorMessage = "\"" + clauseValue + "\" is not a valid date search criteria.";
					return false;
				}
			}

			return true;
		}
	}
}
