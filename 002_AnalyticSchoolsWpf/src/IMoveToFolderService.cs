using System.Collections.Generic;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Picks the folder to move to; null when cancelled.
/// </summary>
public interface IMoveToFolderService
{
    Task<int?> Run(IEnumerable<IFolder> folders);
}
