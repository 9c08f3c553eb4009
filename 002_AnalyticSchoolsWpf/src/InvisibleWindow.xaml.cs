/*
 * Overlays the main application window: the last constructed instance is kept statically, and each
 * move of the main window makes it copy that window's position and size.
 */
using System.Linq;
using System.Windows;

namespace Analytic.Schools.Wpf;

public partial class InvisibleWindow : Window
{
    public static InvisibleWindow? Instance { get; set; }

    public InvisibleWindow()
    {
        InitializeComponent();
        Instance = this;
    }

    public void UpdatePosition()
    {
        var mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x is MainAppWindow);
        if (mainWindow is null)
            return;

        this.Left = mainWindow.Left;
        this.Top = mainWindow.Top;

        this.Width = mainWindow.Width;
        this.Height = mainWindow.Height;
    }
}
