/*
 * Hosts the installer view model: the constructor makes the window its UiHost and turns validation
 * on before binding it as DataContext. CloseApplication closes this window, and OverlayGrid serves
 * as the overlay panel.
 */
namespace Analytic.Schools.Apps.Installer.Views;

using Engine.Wpf;
using Schools.Apps.Installer.ViewModels;
using Schools.Wpf;
using Controls = System.Windows.Controls;
using Windows = System.Windows;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : CustomWindow, IOverlayContainer, IUIHost
{
    public MainWindow(MainWindowViewModel viewModel)
    {
        this.InitializeComponent();
        viewModel.UiHost = this;
        viewModel.IsValidating = true;
        this.DataContext = viewModel;
    }

    /// <inheritdoc />
    public Controls.Panel OverlayContainer => this.OverlayGrid;

    /// <inheritdoc />
    public void CloseApplication()
    {
        this.Close();
    }
}
