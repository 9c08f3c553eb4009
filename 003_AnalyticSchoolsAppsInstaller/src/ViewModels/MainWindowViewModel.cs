/*
 * Runs an installer window where the user chooses a folder, and Install then saves that path to
 * settings and asks the transaction handler for a file list. Each file is downloaded and saved in
 * turn while a pixel-width progress bar updates, and shortcuts are created at the end.
 * FilesToDownload carries the names from Install to DownloadNextFile, which drains it one file per
 * recursive call and calls HandleFinish when it is empty. Any failure is shown in a message box
 * and ends in UiHost.CloseApplication, so UiHost must be assigned before a command runs.
 */
namespace Analytic.Schools.Apps.Installer.ViewModels;

using CommunityToolkit.Mvvm.Input;
using Engine;
using Engine.Wpf;
using Models;
using Schools.Wpf;
using System.IO;
using System.Runtime.InteropServices;
using Windows = System.Windows;

public class MainWindowViewModel : ValidatingObservableObject
{
    /// <summary>
    /// Fallback for InstallPath when settings hold no value or return null.
    /// </summary>
    private const string DefaultInstallPath = @"C:\Program Files\Analytic Software";

    private IFolderSelectorService? folderSelectorService;
    private IMessageBoxService? messageBoxService;
    private ITransactionHandler? transactionHandler;
    private IClientFileServices? clientFileServices;
    private ICreateShortcutService? createShortcutService;
    private ISettings? settings;
    private IUIHost? uiHost;

    private bool installingState;
    private bool finished;
    private string installPath = MainWindowViewModel.DefaultInstallPath;
    private bool createShortcutState = true;

    /// <summary>
    /// Count of files downloaded so far; together with ProgressMax it sets ProgressBarWidth.
    /// </summary>
    private int progress;
    /// <summary>
    /// Names still to download, filled by Install and drained in order by DownloadNextFile.
    /// </summary>
    private Queue<string> filesToDownload = new();
    /// <summary>
    /// Pixel width of a full bar; ProgressBarWidth is scaled against it.
    /// </summary>
    private int progressBarMaxWidth = 400;
    /// <summary>
    /// Replaced by the file count once the list arrives.
    /// </summary>
    private int progressMax = 100;
    private RelayCommand? browseCommand;
    private RelayCommand? installCommand;
    private RelayCommand? closeCommand;
    private int progressBarWidth;

    public MainWindowViewModel(IMessageBoxService messageBoxService,
        ITransactionHandler transactionHandler,
        IClientFileServices clientFileServices,
        IFolderSelectorService folderSelectorService,
        ICreateShortcutService createShortcutService,
        ISettings settings)
    {
        this.MessageBoxService = messageBoxService;
        this.TransactionHandler = transactionHandler;
        this.ClientFileServices = clientFileServices;
        this.FolderSelectorService = folderSelectorService;
        this.CreateShortcutService = createShortcutService;
        this.Settings = settings;

        this.BrowseCommand = new RelayCommand(this.Browse);
        this.InstallCommand = new RelayCommand(this.Install);
        this.CloseCommand = new RelayCommand(this.Close);

        // The current value, already the default, is passed as the fallback, and ?? still covers a
        // null return from GetValue.
        this.InstallPath = this.Settings.GetValue("InstallPath", this.InstallPath) ??
                           MainWindowViewModel.DefaultInstallPath;
    }

    /// <summary>
    /// Shell call used by GetCommonDesktopFolder; the Unicode char set makes it write wide
    /// characters into the StringBuilder.
    /// </summary>
    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern int SHGetFolderPath(
        IntPtr hwndOwner,
        int nFolder,
        IntPtr hToken,
        uint dwFlags,
        System.Text.StringBuilder pszPath);

    /// <summary>
    /// Services sit behind private properties using the same setter pattern as the bound ones: an
    /// Equals check skips the notification when the value is unchanged.
    /// </summary>
    private IFolderSelectorService? FolderSelectorService
    {
        get => this.folderSelectorService;
        set
        {
            if (Equals(this.folderSelectorService, value))
            {
                return;
            }

            this.folderSelectorService = value;
            this.OnPropertyChanged();
        }
    }

    private IMessageBoxService? MessageBoxService
    {
        get => this.messageBoxService;
        set
        {
            if (Equals(this.messageBoxService, value))
            {
                return;
            }

            this.messageBoxService = value;
            this.OnPropertyChanged();
        }
    }

    private ITransactionHandler? TransactionHandler
    {
        get => this.transactionHandler;
        set
        {
            if (Equals(this.transactionHandler, value))
            {
                return;
            }

            this.transactionHandler = value;
            this.OnPropertyChanged();
        }
    }

    private IClientFileServices? ClientFileServices
    {
        get => this.clientFileServices;
        set
        {
            if (Equals(this.clientFileServices, value))
            {
                return;
            }

            this.clientFileServices = value;
            this.OnPropertyChanged();
        }
    }

    private ICreateShortcutService? CreateShortcutService
    {
        get => this.createShortcutService;
        set
        {
            if (Equals(this.createShortcutService, value))
            {
                return;
            }

            this.createShortcutService = value;
            this.OnPropertyChanged();
        }
    }

    private ISettings? Settings
    {
        get => this.settings;
        set
        {
            if (Equals(this.settings, value))
            {
                return;
            }

            this.settings = value;
            this.OnPropertyChanged();
        }
    }

    /// <summary>
    /// Set by the window after construction; Close, Install and the download failure paths call
    /// CloseApplication through it.
    /// </summary>
    public IUIHost? UiHost
    {
        get => this.uiHost;
        set
        {
            if (Equals(this.uiHost, value))
            {
                return;
            }

            this.uiHost = value;
            this.OnPropertyChanged();
        }
    }

    /// <summary>
    /// Compared ordinally, so a change of case alone still raises PropertyChanged; null is accepted
    /// here and reported by GetValidationError.
    /// </summary>
    public string? InstallPath
    {
        get => this.installPath;
        set
        {
            if (string.Equals(this.installPath, value, StringComparison.Ordinal))
            {
                return;
            }

            this.installPath = value;
            this.OnPropertyChanged();
        }
    }

    public bool CreateShortcut
    {
        get => this.createShortcutState;
        set
        {
            if (this.createShortcutState == value)
            {
                return;
            }

            this.createShortcutState = value;
            this.OnPropertyChanged();
        }
    }

    /// <summary>
    /// True from the start of Install until HandleFinish, which turns IsFinished true at the same
    /// point.
    /// </summary>
    public bool IsInstalling
    {
        get => this.installingState;
        set
        {
            if (this.installingState == value)
            {
                return;
            }

            this.installingState = value;
            this.OnPropertyChanged();
        }
    }

    public bool IsFinished
    {
        get => this.finished;
        set
        {
            if (this.finished == value)
            {
                return;
            }

            this.finished = value;
            this.OnPropertyChanged();
        }
    }

    private Queue<string> FilesToDownload
    {
        get => this.filesToDownload;
        set
        {
            if (Equals(this.filesToDownload, value))
            {
                return;
            }

            this.filesToDownload = value;
            this.OnPropertyChanged();
        }
    }

    public int ProgressBarMaxWidth
    {
        get => this.progressBarMaxWidth;
        set
        {
            if (this.progressBarMaxWidth == value)
            {
                return;
            }

            this.progressBarMaxWidth = value;
            this.OnPropertyChanged();
        }
    }

    public int Progress
    {
        get => this.progress;
        set
        {
            if (this.progress == value)
            {
                return;
            }

            this.progress = value;
            this.OnPropertyChanged();
        }
    }

    public int ProgressMax
    {
        get => this.progressMax;
        set
        {
            if (this.progressMax == value)
            {
                return;
            }

            this.progressMax = value;
            this.OnPropertyChanged();
        }
    }

    /// <summary>
    /// Derived value in pixels, written only by SetProgress and SetProgressMax.
    /// </summary>
    public int ProgressBarWidth
    {
        get => this.progressBarWidth;
        set
        {
            if (this.progressBarWidth == value)
            {
                return;
            }

            this.progressBarWidth = value;
            this.OnPropertyChanged();
        }
    }

    public RelayCommand? BrowseCommand
    {
        get => this.browseCommand;
        set
        {
            if (Equals(this.browseCommand, value))
            {
                return;
            }

            this.browseCommand = value;
            this.OnPropertyChanged();
        }
    }

    /// <summary>
    /// async void because a RelayCommand takes a plain action; a null folder from the selector
    /// leaves InstallPath unchanged.
    /// </summary>
    private async void Browse()
    {
        var folder = await this.FolderSelectorService!.Run();
        if (folder == null)
        {
            return;
        }

        this.InstallPath = folder;
    }

    public RelayCommand? InstallCommand
    {
        get => this.installCommand;
        set
        {
            if (Equals(this.installCommand, value))
            {
                return;
            }

            this.installCommand = value;
            this.OnPropertyChanged();
        }
    }

    /// <summary>
    /// Top-level install flow started by InstallCommand. The two catch blocks only see errors
    /// raised outside RunTransaction, such as from the message box or settings, because
    /// RunTransaction reports and swallows everything thrown inside its lambda.
    /// </summary>
    private async void Install()
    {
        try
        {
            // The common application data folder is only checked for existence here; if it is
            // missing, nothing is saved and installation never starts.
            var officialDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (officialDataPath is null || !Directory.Exists(officialDataPath))
            {
                await this.MessageBoxService.ShowMessage(
                    "The application data path was invalid. Please contact Analytic to report this error.", "Error",
                    Windows.MessageBoxImage.None);
                return;
            }

            // The chosen path is stored before any download, so it is kept even when the install
            // later fails.
            this.Settings!.SetValue("InstallPath", this.InstallPath);
            this.IsInstalling = true;

            // The MessagingException below is caught by RunTransaction and shown there, making
            // success false. DownloadNextFile handles its own errors, so this lambda finishes only
            // after all files are processed or closing has been requested.
            var success = await this.RunTransaction(async () =>
            {
                var connectionResult = await this.TransactionHandler!.Initialize();
                if (!connectionResult.IsSuccess)
                {
                    throw new MessagingException($"The server connection has failed: {connectionResult}");
                }

                var files = await this.TransactionHandler.GetFilesToDownload();
                foreach (var file in files)
                {
                    this.FilesToDownload.Enqueue(file);
                }

                // Progress is reset before SetProgressMax so the width is recomputed from zero;
                // for two files ProgressMax becomes 2 and the width 0.
                this.Progress = 0;
                this.SetProgressMax(this.FilesToDownload.Count);
                await this.DownloadNextFile();
            });

            // The error was already shown by RunTransaction, so only closing remains.
            if (!success)
            {
                this.UiHost!.CloseApplication();
            }
        }
        catch (MessagingException ex)
        {
            await this.MessageBoxService.ShowMessage(ex.Message, "Error", Windows.MessageBoxImage.None);
            this.UiHost!.CloseApplication();
        }
        catch (Exception ex)
        {
            await this.MessageBoxService.ShowMessage("Unexpected error: " + ex.Message, "Error",
                Windows.MessageBoxImage.None);
            this.UiHost!.CloseApplication();
        }
    }

    public RelayCommand? CloseCommand
    {
        get => this.closeCommand;
        set
        {
            if (Equals(this.closeCommand, value))
            {
                return;
            }

            this.closeCommand = value;
            this.OnPropertyChanged();
        }
    }

    private void Close()
    {
        this.UiHost!.CloseApplication();
    }

    /// <inheritdoc />
    protected override string[] ValidatingProperties => new[]
    {
        nameof(this.InstallPath)
    };

    /// <inheritdoc />
    protected override string? GetValidationError(string name)
    {
        // InstallPath is invalid when it is null or when NullIfEmpty maps it to null.
        if (name == nameof(this.InstallPath) && this.InstallPath?.NullIfEmpty() == null)
        {
            return "You must enter an installation path";
        }

        return null;
    }

    /// <summary>
    /// Runs an action and reports any exception itself: a ServerException shows its own Caption
    /// with no icon, and anything else shows under Error with the Stop icon. Returns true only when
    /// the action completes without throwing.
    /// </summary>
    private async Task<bool> RunTransaction(Func<Task> action)
    {
        try
        {
            await action();
        }
        catch (Exception ex)
        {
            if (ex is ServerException ce)
            {
                await this.MessageBoxService.ShowMessage(ex.Message, ce.Caption, Windows.MessageBoxImage.None);
            }
            else
            {
                await this.MessageBoxService.ShowMessage(ex.Message, "Error", Windows.MessageBoxImage.Stop);
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Downloads one file per call and then awaits itself, so files are processed in queue order
    /// and the recursion is as deep as the file count; an empty queue ends the chain in
    /// HandleFinish.
    /// </summary>
    private async Task DownloadNextFile()
    {
        try
        {
            if (!this.FilesToDownload.Any())
            {
                this.HandleFinish();
                return;
            }

            // The name is removed before the download, so a failed file is not left in the queue.
            var nextFileToDownload = this.FilesToDownload.Dequeue();

            var success = await this.RunTransaction(async () =>
            {
                // Download the file.
                var fileData = await this.TransactionHandler!.DownloadFile(nextFileToDownload);

                // Save the file.
                this.ClientFileServices!.SaveFile(nextFileToDownload, fileData);
            });

            // RunTransaction has already shown the error; the app is closed and the rest of the
            // queue is left unprocessed.
            if (!success)
            {
                this.UiHost?.CloseApplication();
                return;
            }

            // Update progress and download the next file.
            var progress = this.Progress + 1;
            this.Progress = progress;

            this.SetProgress(progress);

            // Errors from deeper calls are caught at their own level, so this await returns only
            // once the rest of the chain is done.
            await this.DownloadNextFile();
        }
        catch (Exception ex)
        {
            await this.MessageBoxService.ShowMessage("Unexpected error: " + ex.Message, "Error",
                Windows.MessageBoxImage.None);
            this.UiHost!.CloseApplication();
        }
    }

    private void SetProgress(int value)
    {
        this.Progress = value;
        // Width is the done fraction of the full bar, truncated: with 1 of 2 files and a 400 pixel
        // bar, 1 / 2 * 400 gives 200. A ProgressMax of 0, as for an empty file list, gives width 0
        // rather than dividing by zero.
        this.ProgressBarWidth = this.ProgressMax == 0
            ? 0
            : (int)((double)this.Progress / this.ProgressMax * this.ProgressBarMaxWidth);
    }

    private void SetProgressMax(int value)
    {
        this.ProgressMax = value;
        // Same formula as SetProgress, applied after the maximum changes so the bar matches the
        // new total.
        this.ProgressBarWidth = this.ProgressMax == 0
            ? 0
            : (int)((double)this.Progress / this.ProgressMax * this.ProgressBarMaxWidth);
    }

    /// <summary>
    /// Runs once the queue is empty: it creates a desktop shortcut only when CreateShortcut is
    /// checked and a Start Menu shortcut always, then switches the window from installing to
    /// finished.
    /// </summary>
    private void HandleFinish()
    {
        if (this.CreateShortcut)
        {
            var commonDesktopFolder = MainWindowViewModel.GetCommonDesktopFolder();
            this.CreateShortcutService.Run(commonDesktopFolder, this.InstallPath!);
        }

        // The shortcut goes into the Programs subfolder of the all-users Start Menu.
        var startMenuShortcutFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu) + @"\Programs";
        this.CreateShortcutService.Run(startMenuShortcutFolder, this.InstallPath!);

        this.IsInstalling = false;
        this.IsFinished = true;
    }

    /// <summary>
    /// Asks the shell for the all-users desktop folder: the SpecialFolder value is cast to int as
    /// the folder id, a 260-character buffer receives the path, and flags 0 ask for the folder's
    /// current location.
    /// </summary>
    public static string GetCommonDesktopFolder()
    {
        // Allocate memory for the path string
        var path = new System.Text.StringBuilder(260);

        // Call the unmanaged function to get the common desktop folder
        MainWindowViewModel.SHGetFolderPath(IntPtr.Zero, (int)Environment.SpecialFolder.CommonDesktopDirectory,
            IntPtr.Zero, 0, path);

        return path.ToString();
    }
}
