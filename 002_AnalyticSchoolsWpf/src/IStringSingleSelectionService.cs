using System.Collections.Generic;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Picks one string from a list; null when cancelled.
/// </summary>
public interface IStringSingleSelectionService
{
    Task<string> Run(IEnumerable<string> items, string title, string message);
}
