namespace Analytic.Schools.Wpf;

/// <summary>
/// Opens the one editor window for the table of T.
/// </summary>
public interface ITableEditorService<T> : ICloseableService
{
    void Run();
}
