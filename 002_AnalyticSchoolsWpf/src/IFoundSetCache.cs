namespace Analytic.Schools.Wpf;

/// <summary>
/// The last employee and position Finds, which a report can store with its definition.
/// </summary>
public interface IFoundSetCache
{
    FindDataCollection? LoadEmployeeFind();
    FindDataCollection? LoadPositionFind();
}
