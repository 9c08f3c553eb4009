/*
 * A user type with one member, Regular, which is the default value.
 */
namespace Analytic.Schools
{
    public enum UserType
    {
        Regular
    }
}
