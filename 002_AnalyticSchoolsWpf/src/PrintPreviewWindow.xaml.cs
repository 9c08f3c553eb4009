/*
 * Print preview window whose PrintPreviewViewModel is built from the given save-file service and
 * used as DataContext; when the window closes, the model's DeleteTempFile is called.
 */
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for PrintPreviewWindow.xaml
    /// </summary>
    internal partial class PrintPreviewWindow : CustomWindow
    {
        public PrintPreviewViewModel ViewModel { get; }

        public PrintPreviewWindow(ISaveFileService saveFileService)
        {
            InitializeComponent();
            ViewModel = new PrintPreviewViewModel(saveFileService);
            DataContext = ViewModel;
            Closed += delegate { ViewModel.DeleteTempFile(); };
        }
    }
}
