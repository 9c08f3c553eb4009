using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

/// <summary>
/// An object that may hold unsaved data when the application closes.
/// </summary>
public interface ICloseWarningTarget
{
    string CloseWarningTargetName { get; }

    bool ShouldWarnClose();

    Task<bool> ShouldCancelClose();
}
