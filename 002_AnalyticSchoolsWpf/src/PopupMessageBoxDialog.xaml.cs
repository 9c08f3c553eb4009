/*
 * Shows a message with its title in a popup dialog, in red when IsError is set, and raises Closed
 * when OK is clicked.
 */
using System;
using System.Windows;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for PopupMessageBoxDialog.xaml
/// </summary>
internal partial class PopupMessageBoxDialog : PopupDialog
{
    public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(nameof(Message), typeof(string), typeof(PopupMessageBoxDialog), new PropertyMetadata(""));
    public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register(nameof(IsError), typeof(bool), typeof(PopupMessageBoxDialog), new PropertyMetadata(false));

    public string Message
    {
        get { return (string)GetValue(MessageProperty); }
        set { SetValue(MessageProperty, value); }
    }

    public bool IsError
    {
        get { return (bool)GetValue(IsErrorProperty); }
        set { SetValue(IsErrorProperty, value); }
    }

    public event EventHandler? Closed;

    public PopupMessageBoxDialog()
    {
        InitializeComponent();

        Loaded += (s, e) => OkButton.Focus();
    }

    private void OnOk(object sender, RoutedEventArgs e)
    {
        Closed?.Invoke(this, EventArgs.Empty);
    }
}
