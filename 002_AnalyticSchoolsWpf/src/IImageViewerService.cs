/*
 * Shows an image given as its file bytes, awaitable by the caller.
 */
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf;

public interface IImageViewerService
{
    Task Run(byte[] imageBytes);
}
