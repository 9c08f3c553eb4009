/*
 * Shows image bytes in a new window owned by the main window. It returns an already completed
 * task, so awaiting Run does not wait for the window to close.
 */
using Analytic.Engine;
using System.Threading.Tasks;
using System.Windows;

namespace Analytic.Schools.Wpf;

public class ImageViewerService : IImageViewerService
{
    public ImageViewerService()
    {
    }

    public Task Run(byte[] imageBytes)
    {
        var window = new ImageViewerWindow()
        {
            Owner = Application.Current.MainWindow,

            ViewModel =
            {
                ImageBytes = imageBytes
            }
        };

        window.Show();

        return Task.CompletedTask;
    }
}
