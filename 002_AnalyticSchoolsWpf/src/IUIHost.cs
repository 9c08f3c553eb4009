namespace Analytic.Schools.Wpf;

/// <summary>
/// A window that hosts an application and can close it.
/// </summary>
public interface IUIHost
{
    void CloseApplication();
}
