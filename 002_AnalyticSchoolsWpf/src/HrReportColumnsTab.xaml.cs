/*
 * Column options tab: the HR document's fields and picked columns, with the column style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for HrReportColumnsTab.xaml
    /// </summary>
    public partial class HrReportColumnsTab : ReportTab
    {
        public HrReportColumnsTab()
        {
            InitializeComponent();
        }
    }
}
