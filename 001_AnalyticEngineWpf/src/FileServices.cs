/*
 * File dialogs behind services. SelectFileOptions configures either dialog. SaveFileService asks
 * for a path, writes the given bytes there and, when asked, opens the saved file with its default
 * program. OpenFileService returns a FileDescriptor with the bytes of each chosen file, or null
 * when the dialog is cancelled; a file that cannot be read is reported and left out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;

namespace Analytic.Engine.Wpf;

public class SelectFileOptions
{
    public string DefaultExtension { get; set; } = "";
    public string Filters { get; set; } = "";
    public string Title { get; set; } = "";
    public bool MultiSelect { get; set; }

    internal T Configure<T>(T dialog) where T : FileDialog
    {
        dialog.DefaultExt = DefaultExtension;
        dialog.Filter = Filters;
        dialog.Title = Title;
        return dialog;
    }
}

public interface ISaveFileService
{
    void Run(byte[] data, SelectFileOptions options, bool openFile);
}

public class SaveFileService : ISaveFileService
{
    public void Run(byte[] data, SelectFileOptions options, bool openFile)
    {
        var dialog = options.Configure(new SaveFileDialog());
        if (dialog.ShowDialog() != true)
            return;

        File.WriteAllBytes(dialog.FileName, data);

        if (openFile)
            Process.Start(new ProcessStartInfo(dialog.FileName) { UseShellExecute = true });
    }
}

public interface IOpenFileService
{
    Task<IEnumerable<FileDescriptor>?> Run(SelectFileOptions options);
}

public class OpenFileService : IOpenFileService
{
    private IMessageBoxService MessageBoxService { get; }

    public OpenFileService(IMessageBoxService messageBoxService)
    {
        MessageBoxService = messageBoxService;
    }

    public async Task<IEnumerable<FileDescriptor>?> Run(SelectFileOptions options)
    {
        var dialog = options.Configure(new OpenFileDialog { Multiselect = options.MultiSelect });
        if (dialog.ShowDialog() != true)
            return null;

        var files = new List<FileDescriptor>();
        foreach (var path in dialog.FileNames)
        {
            try
            {
                files.Add(new FileDescriptor
                {
                    Filename = Path.GetFileName(path),
                    FilePath = path,
                    FileBytes = await File.ReadAllBytesAsync(path)
                });
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                await MessageBoxService.ShowMessage($"The file {path} could not be read: {ex.Message}", "Error",
                                                    MessageBoxImage.Error);
            }
        }

        return files;
    }
}
