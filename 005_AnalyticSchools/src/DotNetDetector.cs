/*
 * Reports whether a .NET 5 WindowsDesktop runtime is listed by running the dotnet command with
 * --list-runtimes. If the command cannot be run, the answer is false.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Analytic.Schools
{
    public class DotNetDetector
    {
        public static bool IsDotNet5Installed()
        {
            try {
                using (Process process = new Process()) {
                    process.StartInfo.FileName = "dotnet";
                    process.StartInfo.Arguments = "--list-runtimes";
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
                    process.Start();

                    // Output is read fully before waiting for exit, so the child process cannot
                    // block on a full output pipe.
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();

                    string[] info = output.Split('\n');
                    return info.Any(x => x.Contains("WindowsDesktop.App 5."));
                }
            }
            catch (Exception) {
                return false;
            }
        }
    }
}
