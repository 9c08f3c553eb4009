using System.Collections.Generic;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Picks any number of strings from a list; null when cancelled.
/// </summary>
public interface IStringSelectionService
{
    Task<IEnumerable<string>> Run(IEnumerable<string> items, string title, IEnumerable<string> selectedStrings = null);
}
