/*
 * Holds the AsOfDate key name as a compile-time constant string.
 */
namespace Analytic.Schools
{
    public static class SystemValueKeys
    {
        public const string AsOfDate = "AsOfDate";
    }
}
