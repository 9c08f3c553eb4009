/*
 * Value converters of the report views. The font converters turn ObservableFontInfo's values
 * into what a TextBox shows; their bindings run one way, so they convert one way only.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Analytic.Schools.Wpf;

public abstract class OneWayConverter : IValueConverter
{
    public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}

/// <summary>
/// Multiplies a number by ScaleFactor, e.g. a point size into a screen font size.
/// </summary>
public class DoubleScalingConverter : OneWayConverter
{
    public double ScaleFactor { get; set; } = 1;

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        System.Convert.ToDouble(value, culture) * ScaleFactor;
}

public class BoldFontWeightConverter : OneWayConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is true ? FontWeights.Bold : FontWeights.Normal;
}

public class ItalicFontStyleConverter : OneWayConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is true ? FontStyles.Italic : FontStyles.Normal;
}

public class UnderlineTextDecorationsConverter : OneWayConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is true ? TextDecorations.Underline : new TextDecorationCollection();
}

public class ColorToBrushConverter : OneWayConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        new SolidColorBrush(value is Color color ? color : Colors.Black);
}

/// <summary>
/// Shows a date with the standard format the parameter names ("t" time, "d" date); the default
/// date and an empty cell show as blank.
/// </summary>
public class DefaultDateTextConverter : OneWayConverter
{
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is DateTime date && date != StandardValues.DefaultDate
            ? date.ToString(parameter as string ?? "d", culture)
            : "";
}
