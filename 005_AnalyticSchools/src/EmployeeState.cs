/*
 * Employment status values: active, hire, inactive or none.
 */
namespace Analytic.Schools
{
    public enum EmployeeState
    {
        Active,
        Hire,
        Inactive,
        None
    }
}
