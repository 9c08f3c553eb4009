/*
 * Column options tab whose layout is an empty Grid, so the constructor only loads the XAML.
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
