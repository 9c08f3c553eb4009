/*
 * Opens a non-modal print preview for PDF bytes. It gives the view model both a stream over the
 * bytes and the raw array, and passes the save-file service to the window.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using System.IO;
using System.Windows;

namespace Analytic.Schools.Wpf;

public class PrintPreviewService : IPrintPreviewService
{
    public ISaveFileService SaveFileService { get; set; }

    public PrintPreviewService(ISaveFileService saveFileService)
    {
        this.SaveFileService = saveFileService;
    }

    public void Run(byte[] pdfFile)
    {
        var window = new PrintPreviewWindow(this.SaveFileService);

        // MemoryStream wraps the given array without copying it, so the stream and FileBinary
        // share the same bytes.
        window.ViewModel.PdfStream = new MemoryStream(pdfFile);
        window.ViewModel.FileBinary = pdfFile;

        window.Show();
    }
}
