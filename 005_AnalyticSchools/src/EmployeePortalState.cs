/*
 * An employee's portal status: unregistered, registered, access requested or blocked.
 */
namespace Analytic.Schools
{
    public enum EmployeePortalState
    {
        Unregistered,
        Registered,
        AccessRequested,
        Blocked
    }
}
