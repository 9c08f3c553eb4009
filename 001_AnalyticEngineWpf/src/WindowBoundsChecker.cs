/*
 * Tells whether a window rectangle, in device-independent units, lies wholly outside the virtual
 * screen, the bounding rectangle of all monitors, so that a window placed there could not be seen.
 * A rectangle that only touches an edge counts as outside.
 */
using System.Windows;

namespace Analytic.Engine.Wpf;

public static class WindowBoundsChecker
{
    public static bool IsOutOfBounds(double x, double y, double width, double height)
    {
        return x + width <= SystemParameters.VirtualScreenLeft
               || y + height <= SystemParameters.VirtualScreenTop
               || x >= SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth
               || y >= SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight;
    }
}
