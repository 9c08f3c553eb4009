/*
 * Totals options tab: the HR document's section breaks with their type, style and order.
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
