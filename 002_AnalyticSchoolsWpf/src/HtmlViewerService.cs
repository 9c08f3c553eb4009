/*
 * Shows the given HTML in a new non-modal window owned by the application's main window, so the
 * window stays above it and closes with it.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using System.Windows;

namespace Analytic.Schools.Wpf;

public class HtmlViewerService : IHtmlViewerService
{
    public ISaveFileService SaveFileService { get; set; }

    public HtmlViewerService(ISaveFileService saveFileService)
    {
        this.SaveFileService = saveFileService;
    }

    public void Run(string html)
    {
        var window = new HtmlViewerWindow();

        window.HtmlString = html;
        window.Owner = Application.Current.MainWindow;

        window.Show();
    }
}
