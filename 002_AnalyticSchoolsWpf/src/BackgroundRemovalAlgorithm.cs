/*
 * Chooses which screen colour, green or blue, background removal works against.
 */
namespace Analytic.Schools.Wpf;

public enum BackgroundRemovalAlgorithm
{
    Greenscreen,
    Bluescreen
}
