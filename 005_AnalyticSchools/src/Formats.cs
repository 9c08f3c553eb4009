/*
 * Shared format patterns; holds the regular expression that checks email addresses.
 */
namespace Analytic.Schools
{
    public static class Formats
    {
        public const string EmailRegex =
            @"^([a-zA-Z0-9_\-\.']+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,6}|[0-9]{1,6})(\]?)$";
    }
}
