/*
 * Edits a report document's fonts, answering with a true or false result.
 */
namespace Analytic.Schools.Wpf;

public interface IReportFontsService
{
    Task<bool> Run(ObservableReportDocument document);
}
