/*
 * Window that shows the image held by its ImageViewerViewModel, which is also its DataContext.
 */
namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for ImageViewerWindow.xaml
/// </summary>
internal partial class ImageViewerWindow : CustomWindow
{
    public ImageViewerViewModel ViewModel { get; } = new();

    public ImageViewerWindow()
    {
        InitializeComponent();

        DataContext = ViewModel;
    }
}
