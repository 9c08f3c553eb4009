/*
 * Gives each application or service of the system a fixed integer code. Because every member has
 * an explicit value, reordering or inserting members does not change existing codes. Null is 0.
 */
namespace Analytic.Schools
{
    public enum AppID
    {
        Null = 0,
        HRv1 = 1,
        Financial = 2,
        Console = 3,
        Installer = 4,
        DBTools = 5,
        ChartSetup = 6,
        FileTransfer = 7,
        InstallerV2 = 8,
        Payroll = 9,
        Volunteers = 10,
        HR = 11,
        InstallerU = 12,
        Documentation = 13,
        Positions = 14,
        ServerMonitor = 15,
        Portal = 16,
        InstallerDownload = 17,
        Api = 18,
        ProcessScheduler = 19,
        DocumentsService = 20,
        QssFtp = 21,
        UNUSED___01 = 22,
        Launcher = 23,
        Updater = 24,
        ResetPasswordHandler = 25,
        Documents = 26
    }
}
