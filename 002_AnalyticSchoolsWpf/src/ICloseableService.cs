namespace Analytic.Schools.Wpf;

/// <summary>
/// A service whose windows can be closed from outside.
/// </summary>
public interface ICloseableService
{
    void CloseInstances();

    bool AreInstancesRunning();
}
