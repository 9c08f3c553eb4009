/*
 * Previews a PDF document, passed as its bytes, before printing.
 */
namespace Analytic.Schools.Wpf;

public interface IPrintPreviewService
{
    void Run(byte[] pdfFile);
}
