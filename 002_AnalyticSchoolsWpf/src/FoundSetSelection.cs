/*
 * Chooses All, the employee found set, the position one, or both together.
 */
namespace Analytic.Schools.Wpf;

public enum FoundSetSelection
{
    All,
    Employee,
    Position,
    EmployeeAndPosition
}
