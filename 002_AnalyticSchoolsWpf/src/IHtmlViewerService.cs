/*
 * Shows the given HTML text in a viewer.
 */
namespace Analytic.Schools.Wpf;

public interface IHtmlViewerService
{
    void Run(string html);
}
