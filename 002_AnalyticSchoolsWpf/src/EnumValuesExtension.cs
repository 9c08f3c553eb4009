using System.Windows.Markup;

namespace Analytic.Schools.Wpf;

/// <summary>
/// The values of an enum, for a ComboBox's ItemsSource: {local:EnumValues {x:Type local:ZoomMode}}.
/// </summary>
public class EnumValuesExtension : MarkupExtension
{
    public Type EnumType { get; set; }

    public EnumValuesExtension(Type enumType) => EnumType = enumType;

    public override object ProvideValue(IServiceProvider serviceProvider) => Enum.GetValues(EnumType);
}
