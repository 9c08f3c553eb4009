/*
 * String constants naming each kind of email address: primary, personal and work.
 */
namespace Analytic.Schools
{
    public static class EmailAddressTypes
    {
        public const string Primary = "";
        public const string Personal = "Personal";
        public const string Work = "Work";
    }
}
