/*
 * Volunteer states Active and Inactive; Active is the default value.
 */
namespace Analytic.Schools
{
    public enum VolunteerState
    {
        Active,
        Inactive
    }
}
