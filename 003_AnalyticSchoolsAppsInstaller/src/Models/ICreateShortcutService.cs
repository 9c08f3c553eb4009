/*
 * Contract for creating a shortcut from a path and an install path.
 */
namespace Analytic.Schools.Apps.Installer.Models
{
    public interface ICreateShortcutService
    {
        void Run(String path, String installPath);
    }
}
