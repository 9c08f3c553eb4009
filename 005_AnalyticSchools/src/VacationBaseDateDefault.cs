/*
 * Has only the member None, which is also its default value.
 */
namespace Analytic.Schools
{
    public enum VacationBaseDateDefault
    {
        None
    }
}
