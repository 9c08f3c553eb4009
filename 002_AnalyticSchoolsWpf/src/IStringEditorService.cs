using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Asks for a line of text; null when cancelled.
/// </summary>
public interface IStringEditorService
{
    Task<string> Run(string caption, string message, string initialValue, StringEditorOptions options = null);
}
