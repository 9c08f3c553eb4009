/*
 * Keeps one Unity container for the whole application, created once with the class and handed out
 * through the static Services property.
 */
using System.Windows;
using Unity;
using System.Security.Principal;
using Analytic.Schools.Wpf;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : System.Windows.Application
{
    private static readonly UnityContainer Container = new();

    public static UnityContainer Services => Container;

    protected override void OnExit( ExitEventArgs e )
    {
        base.OnExit( e );
    }
}
