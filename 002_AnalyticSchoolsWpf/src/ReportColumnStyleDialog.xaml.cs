/*
 * Hosts a ReportColumnStyleViewModel that the control creates itself; it is the DataContext, and
 * owners reach it through ViewModel.
 */
using System.Windows.Controls;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for ReportColumnStyleDialog.xaml
    /// </summary>
    public partial class ReportColumnStyleDialog : UserControl
    {
        internal ReportColumnStyleViewModel ViewModel { get; } = new();

        public ReportColumnStyleDialog()
        {
            InitializeComponent();
            DataContext = ViewModel;
        }
    }
}
