/*
 * Holds the string constants that name each kind of address.
 */
namespace Analytic.Schools
{
    public static class AddressTypes
    {
        public const string Primary = "";
        public const string Mailing = "Mailing";
    }
}
