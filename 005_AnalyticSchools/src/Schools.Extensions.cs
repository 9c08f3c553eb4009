/*
 * Provides string-filtering extension methods that each keep only the characters a given kind of
 * input accepts, plus date helpers. Every filter turns the string into a char array, keeps the
 * characters its predicate allows via Array.FindAll, and rebuilds a string. All but
 * MakeAlphaNumericOneWordOnly then trim white space from both ends. The fiscal-year methods hand
 * off to DateUtilities, and the default-date checks compare against the StandardValues bounds.
 */
using Analytic.Engine;
using System;

namespace Analytic.Schools {
    public static class Extensions {
        /// <summary>
        /// These are the non-alphanumeric characters allowed in search entries. Unlike the entry
        /// set, this set includes '|'. Like the entry set, it keeps '.', '&lt;', '&gt;', '=' and
        /// '~', so the range, OR and operator syntax that FindValueVerifier reads survives
        /// FindData.MsgEncode.
        /// </summary>
        private const string StandardFindCharacters = "\r\n|!?:_-=+'\"./,<>()[]{}#@&*%$~ ";
        private const string StandardEntryCharacters = "\r\n!?:_-=+'\"./,<>()[]{}#@&*%$~ ";
        private const string IdentifierSpecialCharacters = "_-=+/'#().,&: ";
        private const string NameSpecialCharacters = "-'.!,: ";
        private const string AddressSpecialCharacters = "-'.!,#@()&/ ";

        /// <summary>
        /// Keeps letters, digits and the plain space only, and char.IsLetterOrDigit accepts any
        /// Unicode letter, not just ASCII. For example, "  A-b 1! " is filtered to "  Ab 1 " and
        /// then trimmed to "Ab 1". Calling this on a null string throws, because ToCharArray runs
        /// on it.
        /// </summary>
        public static string MakeAlphaNumericOnly(this string s) {
            char[] cs = s.ToCharArray();

            cs = Array.FindAll<char>(cs, delegate (char c) { return char.IsLetterOrDigit(c) || (c == ' '); });

            return new string(cs).Trim();
        }
        /// <summary>
        /// Keeps only characters for which char.IsDigit is true, so "12-3 4" becomes "1234"; the
        /// trailing Trim then has nothing left to remove.
        /// </summary>
        public static string MakeDigitsOnly(this string s) {
            char[] cs = s.ToCharArray();

            cs = Array.FindAll<char>(cs, delegate (char c) { return char.IsDigit(c); });

            return new string(cs).Trim();
        }
        /// <summary>
        /// Drops spaces as well as punctuation and does not trim, so "ab c-1" becomes "abc1".
        /// </summary>
        public static string MakeAlphaNumericOneWordOnly(this string s) {
            char[] cs = s.ToCharArray();

            cs = Array.FindAll<char>(cs, delegate (char c) { return char.IsLetterOrDigit(c); });

            return new string(cs);
        }
        /// <summary>
        /// Keeps letters and the name punctuation set but no digits, so "O'Neil 3rd" becomes
        /// "O'Neil rd".
        /// </summary>
        public static string MakeNameCharsOnly(this string s) {
            char[] cs = s.ToCharArray();

            cs = Array.FindAll<char>(cs, delegate (char c) { return char.IsLetter(c) || (NameSpecialCharacters.IndexOf(c) != -1); });

            return new string(cs).Trim();
        }
        /// <summary>
        /// Keeps digits and hyphens only, so any other separator is removed: "123 45-6789" gives
        /// "12345-6789".
        /// </summary>
        public static string MakeSSNCharsOnly(this string s) {
            char[] cs = s.ToCharArray();

            cs = Array.FindAll<char>(cs, delegate (char c) { return char.IsDigit(c) || c == '-'; });

            return new string(cs).Trim();
        }
        public static string MakeStandardEntryCharsOnly(this string s) {
            char[] letters = s.ToCharArray();

            letters = Array.FindAll<char>(letters, delegate (char c) { return char.IsLetterOrDigit(c) || (StandardEntryCharacters.IndexOf(c) != -1); });

            return new string(letters).Trim();
        }
        /// <summary>
        /// Carriage returns and line feeds are kept inside the text, while the final Trim removes
        /// any at either end.
        /// </summary>
        public static string MakeNotesCharsOnly(this string s) {
            char[] letters = s.ToCharArray();

            letters = Array.FindAll<char>(letters, delegate (char c) { return char.IsLetterOrDigit(c) ||
                                                                              StandardEntryCharacters.IndexOf(c) != -1 ||
                                                                              c == '\r' || c == '\n'; });

            return new string(letters).Trim();
        }
        public static string MakeStandardIdentifierCharsOnly(this string s) {
            char[] letters = s.ToCharArray();

            letters = Array.FindAll<char>(letters, delegate (char c) { return char.IsLetterOrDigit(c) || (IdentifierSpecialCharacters.IndexOf(c) != -1); });

            return new string(letters).Trim();
        }
        public static string MakeFindCharsOnly(this string s) {
            char[] letters = s.ToCharArray();

            letters = Array.FindAll<char>(letters, delegate (char c) { return char.IsLetterOrDigit(c) || (StandardFindCharacters.IndexOf(c) != -1); });

            return new string(letters).Trim();
        }
        /// <summary>
        /// The address set adds '#', '@', '/', '&amp;' and parentheses to the name punctuation but
        /// drops ':', and unlike MakeNameCharsOnly this method also keeps digits.
        /// </summary>
        public static string MakeAddressCharsOnly(this string s) {
            char[] letters = s.ToCharArray();

            letters = Array.FindAll<char>(letters, delegate (char c) {
                return char.IsLetterOrDigit(c) || (AddressSpecialCharacters.IndexOf(c) != -1);
            });

            return new string(letters).Trim();
        }

        /// <summary>
        /// Returns the first day of the fiscal year using this date
        /// </summary>
        public static DateTime FiscalYearStart(this DateTime date) {
            return DateUtilities.FiscalYearStart(date);
        }
        /// <summary>
        /// Returns the last day of the fiscal year using this date
        /// </summary>
        public static DateTime FiscalYearEnd(this DateTime date) {
            return DateUtilities.FiscalYearEnd(date);
        }

        /// <summary>
        /// Returns true if the date passed in is less than or equal to DefaultDate or greater than or equal to the MinimumMaxDate
        /// </summary>
        public static bool IsDefault(this DateTime date) {
            return IsMinDate(date) || IsMaxDate(date);
        }
        /// <summary>
        /// Returns true when the date passed in is less than or equal to DefaultDate
        /// </summary>
        public static bool IsMinDate(this DateTime date) {
            return date <= StandardValues.DefaultDate;
        }
        /// <summary>
        /// Returns true when the date passed in is greater than or equal to the MinimumMaxDate
        /// </summary>
        public static bool IsMaxDate(this DateTime date) {
            return date >= StandardValues.MinimumMaxDate;
        }
    }
}
