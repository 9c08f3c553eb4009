/*
 * Sort options tab: the HR document's fields and picked sorts, moved up and down. The move
 * commands are requeried whenever the picked selection changes.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for HrReportSortTab.xaml
    /// </summary>
    public partial class HrReportSortTab : ReportTab
    {
        public HrReportSortTab()
        {
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (MoveUpButton.Command as IRelayCommand)?.NotifyCanExecuteChanged();
            (MoveDownButton.Command as IRelayCommand)?.NotifyCanExecuteChanged();
        }
    }
}
