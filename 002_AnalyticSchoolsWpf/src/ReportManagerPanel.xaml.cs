/*
 * The report manager: the report type's folders, the reports of the chosen folder and their
 * commands. Its DataContext is a ReportManagerPanelViewModel.
 */
using System.Windows.Controls;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for ReportManagerPanel.xaml
    /// </summary>
    public partial class ReportManagerPanel : UserControl
    {
        public ReportManagerPanel()
        {
            InitializeComponent();
        }
    }
}
