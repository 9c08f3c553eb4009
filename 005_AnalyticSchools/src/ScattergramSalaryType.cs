/*
 * A scattergram salary type with a single member, BaseSalary, the default.
 */
namespace Analytic.Schools
{
    public enum ScattergramSalaryType
    {
        BaseSalary
    }
}
