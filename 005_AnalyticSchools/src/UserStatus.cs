/*
 * User states Active, Inactive and Locked; Active is the default value.
 */
namespace Analytic.Schools
{
    public enum UserStatus
    {
        Active,
        Inactive,
        Locked
    }
}
