namespace Analytic.Schools.Apps.Installer.Models;

using System.IO;
using Engine.Wpf;

/// <summary>
/// Writes each downloaded file under the install path held in the settings, creating its folders.
/// </summary>
public class ClientFileServices : IClientFileServices
{
    private readonly ISettings settings;

    public ClientFileServices(ISettings settings)
    {
        this.settings = settings;
    }

    public void SaveFile(string name, byte[] data)
    {
        var path = Path.Combine(this.settings.GetValue("InstallPath", string.Empty), name);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllBytes(path, data);
    }
}
