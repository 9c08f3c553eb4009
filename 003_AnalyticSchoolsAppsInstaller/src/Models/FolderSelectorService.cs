namespace Analytic.Schools.Apps.Installer.Models;

using Microsoft.Win32;

/// <summary>
/// Shows the folder-picker dialog and returns the chosen folder, or null when cancelled.
/// </summary>
public class FolderSelectorService : IFolderSelectorService
{
    public Task<string?> Run()
    {
        var dialog = new OpenFolderDialog();
        return Task.FromResult(dialog.ShowDialog() == true ? dialog.FolderName : null);
    }
}
