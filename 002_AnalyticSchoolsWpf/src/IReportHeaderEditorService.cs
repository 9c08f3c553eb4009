/*
 * Edits a report document's header, or its footer when isFooter is true.
 */
namespace Analytic.Schools.Wpf;

public interface IReportHeaderEditorService
{
    Task<bool> Run(ObservableReportDocument document, bool isFooter);
}
