// Stand-in for the PDF view package's page view control (not served by the package registry).
// It shows the document's file in the system's web browser control, at the page and zoom asked
// for through the PDF open parameters (#page, #zoom, #view) that PDF viewers read.
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace O2S.Components.PDFView4NET;

public class PDFPageView : ContentControl
{
    public static readonly DependencyProperty DocumentProperty = Register(nameof(Document), typeof(PDFDocument), null);
    public static readonly DependencyProperty ZoomModeProperty = Register(nameof(ZoomMode), typeof(PDFZoomMode), PDFZoomMode.FullPage);
    public static readonly DependencyProperty ZoomProperty = Register(nameof(Zoom), typeof(double), 100.0);
    public static readonly DependencyProperty PageNumberProperty = Register(nameof(PageNumber), typeof(int), 0);

    private readonly WebBrowser _browser = new();

    public PDFPageView() => Content = _browser;

    public PDFDocument? Document { get => (PDFDocument?)GetValue(DocumentProperty); set => SetValue(DocumentProperty, value); }

    public PDFZoomMode ZoomMode { get => (PDFZoomMode)GetValue(ZoomModeProperty); set => SetValue(ZoomModeProperty, value); }

    /// <summary>Percent, used when ZoomMode is ZoomTo.</summary>
    public double Zoom { get => (double)GetValue(ZoomProperty); set => SetValue(ZoomProperty, value); }

    /// <summary>Zero-based page shown.</summary>
    public int PageNumber { get => (int)GetValue(PageNumberProperty); set => SetValue(PageNumberProperty, value); }

    private static DependencyProperty Register(string name, Type type, object? defaultValue) =>
        DependencyProperty.Register(name, type, typeof(PDFPageView),
            new PropertyMetadata(defaultValue, (d, e) => ((PDFPageView)d).ShowPage()));

    private void ShowPage()
    {
        if (Document is null || Document.FilePath == "")
            return;

        var view = ZoomMode switch
        {
            PDFZoomMode.ZoomTo => $"zoom={Zoom:0}",
            PDFZoomMode.FitWidth => "view=FitH",
            _ => "view=Fit"
        };
        // The browser picks its viewer by the file's extension, so a file without ".pdf" is shown
        // through a copy that has it.
        var path = Path.ChangeExtension(Document.FilePath, ".pdf");
        if (!File.Exists(path))
            File.Copy(Document.FilePath, path);
        _browser.Navigate(new Uri($"{new Uri(path).AbsoluteUri}#page={PageNumber + 1}&{view}"));
    }
}
