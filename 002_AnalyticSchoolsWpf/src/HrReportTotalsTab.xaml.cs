/*
 * Totals options tab whose XAML is a bare Grid, so construction only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for HrReportTotalsTab.xaml
    /// </summary>
    public partial class HrReportTotalsTab : ReportTab
    {
        public HrReportTotalsTab()
        {
            InitializeComponent();
        }
    }
}
