/*
 * Zoom choices: whole page, fit width, four fixed percentages, or custom.
 */
namespace Analytic.Schools.Wpf;

public enum ZoomMode
{
    FullPage,
    FitWidth,
    Zoom200,
    Zoom100,
    Zoom50,
    Zoom25,
    Custom
}
