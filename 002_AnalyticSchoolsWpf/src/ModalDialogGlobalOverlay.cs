/*
 * Shows or hides an overlay on every registered displayer at once. ShowOverlay is called with
 * null, so no dialog content is passed. Displayers are kept in a list in registration order. The
 * same displayer can be added twice, and Remove drops only its first entry.
 */
using Analytic.Engine.Wpf;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Analytic.Schools.Wpf;

public class ModalDialogGlobalOverlay : IModalDialogGlobalOverlay
{
    /// <summary>
    /// A new GUID string for each instance.
    /// </summary>
    public string ID { get; set; } = Guid.NewGuid().ToString();

    private List<IOverlayDisplayer> OverlayDisplayers { get; set; } = new List<IOverlayDisplayer>();

    public ModalDialogGlobalOverlay()
    {
    }

    public void HideGlobalOverlay()
    {
        foreach (var item in this.OverlayDisplayers)
        {
            item.CloseOverlay();
        }
    }

    public void ShowGlobalOverlay()
    {
        foreach (var item in this.OverlayDisplayers)
        {
            item.ShowOverlay(null);
        }
    }

    public void AddOverlayDisplayer(IOverlayDisplayer overlayDisplayer)
    {
        this.OverlayDisplayers.Add(overlayDisplayer);
    }

    public void RemoveOverlayDisplayer(IOverlayDisplayer overlayDisplayer)
    {
        this.OverlayDisplayers.Remove(overlayDisplayer);
    }
}
