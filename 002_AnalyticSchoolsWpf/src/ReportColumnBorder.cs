/*
 * Which sides of a report column get a border line.
 */
namespace Analytic.Schools.Wpf;

public enum ReportColumnBorder
{
    None,
    Left,
    Right,
    Both
}
