/*
 * Contract for asking the user for a folder; null when the choice is cancelled.
 */
namespace Analytic.Schools.Apps.Installer.Models
{
    public interface IFolderSelectorService
    {
        Task<String?> Run();
    }
}
