/*
 * A grid that starts collapsed and keeps Tab and arrow-key focus cycling inside itself, wrapping
 * from the last child to the first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Analytic.Schools.Wpf;


public class OverlayContainer : Grid
{

    public OverlayContainer()
    {
        KeyboardNavigation.SetTabNavigation(this, KeyboardNavigationMode.Cycle);
        KeyboardNavigation.SetDirectionalNavigation(this, KeyboardNavigationMode.Cycle);

        this.Visibility = Visibility.Collapsed;
    }
}
