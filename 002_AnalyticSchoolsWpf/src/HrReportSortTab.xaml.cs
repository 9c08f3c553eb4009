/*
 * Sort options tab with an empty Grid layout, so construction only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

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
    }
}
