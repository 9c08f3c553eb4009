/*
 * Checks and formats phone numbers written as ten digits with an optional extension. Both methods
 * lowercase the input, turn "ext" into "x", split at the first "x" into a main part and an
 * extension, and pass each part through Extensions.MakeDigitsOnly. VerifyPhone rejects letters, a
 * main part whose result is not 10 characters, and an extension over 6. FormatPhone lays out a
 * 10-character main part and appends " x" plus the extension. Empty input passes validation and
 * formats to an empty result.
 */
#region

using System;

#endregion

namespace Analytic.Schools
{
    public static class PhoneNumberValidator
    {
        /// <summary>
        /// A process-wide switch shared by all callers; it changes only FormatPhone's layout.
        /// </summary>
        public static bool PhoneDashesOnly { get; set; }

        public static bool VerifyPhone(string value, out string errorMessage)
        {
            errorMessage = "";
            // Empty input is accepted without checks. Callers must not pass null, since it gets
            // past this test and ToLower then throws.
            if (value != "")
            {
                value = value.ToLower();
                // After this replacement, "555-123-4567 ext 12" becomes "555-123-4567 x 12", so a
                // single split on "x" handles both spellings.
                if (value.IndexOf("ext") != -1)
                {
                    value = value.Replace("ext", "x");
                }

                // Only the first "x" splits. Any later "x" stays in the extension and then fails
                // the letter check below.
                int markerPosition = value.IndexOf("x");
                string phoneMain = (markerPosition == -1) ? value : value.Substring(0, markerPosition);
                string phoneExt = (markerPosition == -1) ? "" : value.Substring(markerPosition + 1);

                foreach (char c in phoneMain)
                {
                    // Letters are rejected before the digit pass, so "555-CALL-NOW" fails here
                    // rather than on length.
                    if (char.IsLetter(c))
                    {
                        errorMessage =
                            "Phone numbers must be in a 10-digit format (for example, \"(999) 999-9999\"). Extensions may be added by suffixing \"x\" followed by the extension (e.g. \"(999) 999-9999 x999\").";
                        return false;
                    }
                }

                foreach (char c in phoneExt)
                {
                    if (char.IsLetter(c))
                    {
                        errorMessage =
                            "Phone numbers must be in a 10-digit format (for example, \"(999) 999-9999\"). Extensions may be added by suffixing \"x\" followed by the extension (e.g. \"(999) 999-9999 x999\").";
                        return false;
                    }
                }

                phoneMain = Extensions.MakeDigitsOnly(phoneMain);

                // "(999) 999-9999" yields 10 and passes. A leading country code gives 11 and
                // fails.
                if (phoneMain.Length != 10)
                {
                    errorMessage =
                        "Phone numbers must be in a 10-digit format (for example, \"(999) 999-9999\"). Extensions may be added by suffixing \"x\" followed by the extension (e.g. \"(999) 999-9999 x999\").";
                    return false;
                }

                phoneExt = Extensions.MakeDigitsOnly(phoneExt);

                // An empty extension has length 0 and passes, while "x1234567" fails with 7
                // digits.
                if (phoneExt.Length > 6)
                {
                    errorMessage = "Extensions cannot be longer than 6 digits.";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Never rejects input. A main part that is not 10 characters after MakeDigitsOnly is
        /// returned as that result, unformatted.
        /// </summary>
        public static string FormatPhone(string value)
        {
            if (value != "")
            {
                value = value.ToLower();
                if (value.IndexOf("ext") != -1)
                {
                    value = value.Replace("ext", "x");
                }

                int markerPosition = value.IndexOf("x");
                string phoneMain = (markerPosition == -1) ? value : value.Substring(0, markerPosition);
                string phoneExt = (markerPosition == -1) ? "" : value.Substring(markerPosition + 1);

                phoneMain = Extensions.MakeDigitsOnly(phoneMain);

                if (phoneMain.Length == 10)
                {
                    if (!PhoneDashesOnly)
                    {
                        // Example: "9995551234" becomes "(999) 555-1234", or "999-555-1234" when
                        // PhoneDashesOnly is set.
                        phoneMain = "(" + phoneMain.Substring(0, 3) + ") " + phoneMain.Substring(3, 3) + "-" +
                                    phoneMain.Substring(6, 4);
                    }
                    else
                    {
                        phoneMain = phoneMain.Substring(0, 3) + "-" + phoneMain.Substring(3, 3) + "-" +
                                    phoneMain.Substring(6, 4);
                    }
                }
                phoneExt = Extensions.MakeDigitsOnly(phoneExt);
                // The extension is added even when the main part was left unformatted.
                if (phoneExt != "")
                {
                    phoneMain = phoneMain + " x" + phoneExt;
                }
                return phoneMain;
            }
            return "";
        }
    }
}
