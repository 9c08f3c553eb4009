/*
 * A combo box carrying a form mode as a dependency property, so styles, triggers and bindings can
 * react to it; when unset it reads View.
 */
using System.Windows;
using System.Windows.Controls;

namespace Analytic.Schools.Wpf;

public class ModeComboBox : ComboBox
{
    public FormMode ControlMode
    {
        get { return (FormMode)GetValue(ControlModeProperty); }
        set { SetValue(ControlModeProperty, value); }
    }

    public static readonly DependencyProperty ControlModeProperty =
      DependencyProperty.Register("ControlMode",
      typeof(FormMode), typeof(ModeComboBox), new PropertyMetadata(FormMode.View));
}
