/*
 * Page layout tab of a report document: paper, margins, borders, fonts, header and footer.
 */
namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for ReportLayoutTab.xaml
    /// </summary>
    public partial class ReportLayoutTab : ReportTab
    {
        public ReportLayoutTab()
        {
            InitializeComponent();
        }
    }
}
