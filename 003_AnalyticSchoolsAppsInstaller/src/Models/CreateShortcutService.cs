/*
 * Creates an Analytic.lnk shortcut in the given folder that starts Launcher.exe from the install
 * folder. It does this through a COM object created from its CLSID and called late-bound through
 * dynamic.
 */
namespace Analytic.Schools.Apps.Installer.Models;

using System;
using System.Runtime.InteropServices;

public class CreateShortcutService : ICreateShortcutService
{
    public void Run(string path, string installPath)
    {
        dynamic shell = Activator.CreateInstance(
            Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"))!)!;
        var shortcut = shell.CreateShortcut(path + @"\Analytic.lnk");

        shortcut.TargetPath = installPath + @"\Launcher.exe";
        shortcut.Description = "Launch Analytic";
        shortcut.WorkingDirectory = installPath;
        shortcut.Save();
    }
}
