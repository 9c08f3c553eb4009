/*
 * Tells whether a window rectangle, in device-independent units, lies wholly outside the virtual
 * screen, the area that spans all monitors, so that a window placed there could not be seen.
 */
using System.Windows;

namespace Analytic.Engine.Wpf;

public static class WindowBoundsChecker
{
    public static bool IsOutOfBounds(double x, double y, double width, double height)
    {
        var screen = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
                              SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);

        return !screen.IntersectsWith(new Rect(x, y, width, height));
    }
}
