using System.Threading.Tasks;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Shows a read-only text until the user closes it.
/// </summary>
public interface ITextLogService
{
    Task Run(string title, string text);

    Task Run(string title, string text, IOverlayDisplayer overlayDisplayer);
}
