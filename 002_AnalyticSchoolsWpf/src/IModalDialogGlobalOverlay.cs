using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Covers every registered window with an overlay while a modal dialog is shown.
/// </summary>
public interface IModalDialogGlobalOverlay
{
    void ShowGlobalOverlay();

    void HideGlobalOverlay();

    void AddOverlayDisplayer(IOverlayDisplayer overlayDisplayer);

    void RemoveOverlayDisplayer(IOverlayDisplayer overlayDisplayer);
}
