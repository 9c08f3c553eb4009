using System.Collections.Generic;
using System.Threading.Tasks;
using Analytic.Engine;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Gathers a list of files to open; null when cancelled.
/// </summary>
public interface IMultiFileOpenService
{
    Task<IEnumerable<FileDescriptor>> Run(string title, string message, SelectFileOptions options);
}
