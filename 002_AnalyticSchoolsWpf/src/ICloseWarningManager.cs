using System.Collections.Generic;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Keeps the objects that may warn of lost data when the application closes.
/// </summary>
public interface ICloseWarningManager
{
    void AddTarget(ICloseWarningTarget target);

    void RemoveTarget(ICloseWarningTarget target);

    IEnumerable<ICloseWarningTarget> CheckCloseWarnings();
}
