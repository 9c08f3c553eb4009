/*
 * Hosts the SectionBreakStyleViewModel given at construction as both ViewModel and DataContext;
 * assigning ViewModel later leaves the DataContext unchanged.
 */
using System.Windows.Controls;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for SectionBreakStyleDialog.xaml
    /// </summary>
    public partial class SectionBreakStyleDialog : UserControl
    {
        public SectionBreakStyleViewModel ViewModel { get; set; }

        public SectionBreakStyleDialog(SectionBreakStyleViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = viewModel;
        }
    }
}
