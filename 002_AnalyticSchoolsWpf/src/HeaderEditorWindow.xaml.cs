/*
 * Dialog that uses its view model as the DataContext. It closes with DialogResult true for OK and
 * false for Cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for HeaderEditorWindow.xaml
    /// </summary>
    internal partial class HeaderEditorWindow : CustomWindow
    {
        public ReportHeaderEditorViewModel ViewModel { get; set; }
        public HeaderEditorWindow(ReportHeaderEditorViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = viewModel;
        }
        /// <summary>
        /// Setting DialogResult is valid only when the window was opened with ShowDialog.
        /// </summary>
        void OnOK(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
