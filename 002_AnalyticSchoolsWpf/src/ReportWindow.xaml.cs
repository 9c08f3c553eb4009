/*
 * The report window: the report manager beside the report's definition, with its run and save
 * commands. Overlays (dialogs, wait) are shown in OverlayGrid. The stored reports are loaded once
 * the window is shown.
 */
using System.Windows.Controls;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for ReportWindow.xaml
    /// </summary>
    internal partial class ReportWindow : CustomWindow, IOverlayContainer
    {
        public ReportWindowViewModel ViewModel { get; }

        // IOverlayContainer
        public Panel OverlayContainer => OverlayGrid;

        public ReportWindow(ReportWindowViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = viewModel;
            Loaded += async (s, e) => await ViewModel.Initialize();
        }
    }
}
