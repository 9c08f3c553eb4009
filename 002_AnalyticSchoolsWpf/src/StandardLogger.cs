/*
 * Builds a Serilog logger that writes to debug output and to a daily rolling file under the local
 * application data folder in Analytic\Logs. It logs a startup banner with the upper-cased app
 * name, and the session's user, client, clone, version and year when a session is given. The
 * Serilog logger is then wrapped as a Microsoft.Extensions.Logging factory.
 */
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Extensions.Logging;
using Serilog.Sinks.File;

namespace Analytic.Schools.Wpf;

public static class StandardLogger
{
    public static ILoggerFactory CreateLoggerFactory(string appName, Session? session = null)
    {
        var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Analytic\\Logs";
        // Serilog's daily rolling inserts the date before ".log" in the file name. Each file is
        // capped at 1 GiB, and ten files are kept.
        var logger = new LoggerConfiguration().WriteTo
            .Debug(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .WriteTo.File(
                folder + "\\" + appName + "-.log",
                outputTemplate: "{Timestamp:yy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                fileSizeLimitBytes: 1024 * 1024 * 1024,
                rollingInterval: RollingInterval.Day,
                retainedFileCountLimit: 10)
            .MinimumLevel.Debug()
            .CreateLogger();
        logger.Information("****** {appName} STARTED ******", appName.ToUpper());

        if (session is not null)
            logger.Information("Session: {userID}, {client}, {clone}, {version}, {year}", session.UserID, session.Client,
                session.Clone, session.Version, session.Year);

        return new SerilogLoggerFactory(logger);
    }
}
