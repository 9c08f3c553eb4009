/*
 * The dialog control takes a ReportFontsViewModel, stores it in ViewModel and also sets it as the
 * DataContext, so the XAML bindings resolve against it. A subclass of the view model fills Fonts
 * with two sample entries so the dialog shows data at design time. The first entry is marked as
 * being edited.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using Analytic.Engine;

namespace Analytic.Schools.Wpf
{
    internal partial class ReportFontsDialog : UserControl
    {
        public ReportFontsViewModel ViewModel { get; set; }

        public ReportFontsDialog(ReportFontsViewModel viewModel)
        {
            InitializeComponent();
            // ViewModel and DataContext start as the same instance, but assigning ViewModel later
            // does not update DataContext.
            ViewModel = viewModel;

            DataContext = viewModel;
        }
    }

    /// <summary>
    /// For designtime so that we have data
    /// </summary>
    internal class ReportFontsDialogMockData : ReportFontsViewModel
    {
        public ReportFontsDialogMockData()
        {
            // Each FontInfo is wrapped in an ObservableFontInfo, which is the element type the
            // Fonts collection holds.
            Fonts = new ObservableCollection<ObservableFontInfo>()
            {
                new ObservableFontInfo(new FontInfo()
                {
                    FontID = StandardFontIDs.Body,
                    DisplayName = "Body Font",
                    Color = new ColorData(Color.Red),
                    PointSize = 11,
                    Style = FontInfo.FontOptions.Underline,
                    Typeface = "Calibri",
                })
                {
                    // Only the first sample sets IsEditing, so both the editing and non-editing
                    // look of an entry appear together.
                    IsEditing = true
                },
                new ObservableFontInfo(new FontInfo()
                {
                    FontID = StandardFontIDs.ColumnHeading,
                    DisplayName = "Column Heading Font",
                    Color = new ColorData(Color.Green),
                    PointSize = 12,
                    Style = FontInfo.FontOptions.Regular,
                    Typeface = "Courier New",
                }),
            };
        }
    }
}
