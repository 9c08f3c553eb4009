using System.Collections.Generic;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Asks for a new folder's name and parent; null when cancelled.
/// </summary>
public interface IAddFolderService
{
    Task<AddFolderResult> Run(IEnumerable<IFolder> folders);
}
