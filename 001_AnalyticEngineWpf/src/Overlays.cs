/*
 * Overlays: a window that is an IOverlayContainer offers a panel, an IOverlayDisplayer shows
 * controls on top of that panel and closes them again, and a service that shows its dialogs as
 * overlays is an IOverlayingService whose displayer can be swapped for another window's.
 */
using System.Windows.Controls;

namespace Analytic.Engine.Wpf;

public interface IOverlayDisplayer
{
    void ShowOverlay(ContentControl userControl);
    void CloseOverlay();
}

public interface IOverlayContainer
{
    Panel OverlayContainer { get; }
}

public interface IOverlayingService
{
    IOverlayDisplayer OverlayDisplayer { get; set; }
}

public interface IOverlayingMessageBoxService : IMessageBoxService, IOverlayingService
{
}
