/*
 * Starts the installer by building a Unity container and registering settings, transaction
 * handlers, the session, logging and UI services. Handlers are server-backed unless the
 * environment variable noserver is "1". Server addresses come from the command line or the
 * built-in production list, and they are copied with the login string and certificate flag into
 * the connection's settings before the main window is shown. Any startup failure is reported in a
 * message box.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using Analytic.Schools.Apps.Installer.Models;
using Analytic.Schools.Apps.Installer.ViewModels;
using Analytic.Schools.Apps.Installer.Views;
using Analytic.Schools.Wpf;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Windows;
using Unity;
using Unity.Lifetime;

namespace Analytic.Schools.Apps.Installer;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        try
        {
            IUnityContainer container = new UnityContainer();

            var appSettings = new StoredSettings("coresettings") { IsCommonAppData = true };
            container.RegisterInstance<ISettings>(appSettings, new ContainerControlledLifetimeManager());

            // Any value other than exactly "1", including an unset variable, selects the
            // server-backed handlers.
            if (Environment.GetEnvironmentVariable("noserver") != "1")
            {
                container.RegisterType<ITransactionHandler, ServerTransactionHandler>(new ContainerControlledLifetimeManager());
                container.RegisterType<ICommonTransactionHandler, ServerCommonTransactionHandler>(new ContainerControlledLifetimeManager());
            }
            else
            {
                container.RegisterType<ITransactionHandler, LocalTransactionHandler>(new ContainerControlledLifetimeManager());
                container.RegisterType<ICommonTransactionHandler, LocalCommonTransactionHandler>(new ContainerControlledLifetimeManager());
            }
            var session = new Session();

            container.RegisterInstance(session);

            GetServerAddresses(session);
            session.AppID = AppID.Installer;

            container.RegisterInstance<ILoggerFactory>(StandardLogger.CreateLoggerFactory("Installer", session));

            container.RegisterType<IClientConnection, ClientConnection>(new ContainerControlledLifetimeManager());
            container.RegisterType<IClientFileServices, ClientFileServices>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMessageBoxService, MessageBoxService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFolderSelectorService, FolderSelectorService>();
            container.RegisterType<MainWindowViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICreateShortcutService, CreateShortcutService>();

            var overlayDisplayer = new WindowOverlayDisplayer();
            container.RegisterInstance<IOverlayDisplayer>(overlayDisplayer);

            // The container-controlled lifetime makes this the single connection instance, so the
            // settings assigned below are seen by every later resolve.
            var connection = container.Resolve<IClientConnection>();

            var connectionSettings = new ConnectionSettings();
            foreach (var server in session.Servers)
            {
                connectionSettings.AddServer(server.Hostname, server.Port);
            }
            connectionSettings.LoginString = session.LoginString;
            connectionSettings.IgnoreCertificateErrors = session.IgnoreCertificate;
            connection.ConnectionSettings = connectionSettings;

            var window = container.Resolve<MainWindow>();
            // The overlay displayer was registered before any window existed, so its target window
            // can only be set once the main window has been resolved.
            overlayDisplayer.Window = window;
            window.Show();
        }
        catch (Exception ex)
        {
            // The launcher case is recognised only by this text in the exception message.
            if (ex.Message.Contains("Session properties are invalid"))
                MessageBox.Show("Please run this application through the Analytic launcher.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            else
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private static void GetServerAddresses(Session session)
    {
        // Skip(1) drops the executable path. Only the first argument containing a colon is used,
        // so "a:8080;b:9090" yields two servers and any later such argument is ignored.
        var override_servers = Environment.GetCommandLineArgs().Skip(1).FirstOrDefault(x => x.Contains(':'));
        if (override_servers != null)
        {
            foreach (var s in override_servers.Split(';'))
            {
                var index = s.IndexOf(":");
                // Entries with no colon are skipped silently.
                if (index != -1)
                {
                    var server = s.Substring(0, index);
                    var portString = s.Substring(index + 1);
                    var port = portString.ToInt();
                    // Ports outside 1 to 50000 are dropped without notice, so "host:60000" adds
                    // nothing.
                    if (port > 0 && port <= 50000)
                        session.AddServer(server, port);
                }
            }
        }
        else
        {
            foreach (var s in StandardValues.ProductionServers)
            {
                // A default entry is used only if it splits into exactly two parts, trimmed of
                // whitespace. Its port is not range-checked the way command-line ports are.
                var s2 = s.Split(':').Select(x => x.Trim()).ToArray();
                if (s2.Length == 2)
                    session.AddServer(s2[0], s2[1].ToInt());
            }
        }
    }
}
