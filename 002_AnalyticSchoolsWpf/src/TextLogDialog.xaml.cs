/*
 * Shows read-only log text in a popup dialog and tells its owner when it closes: CloseCommand,
 * created in the constructor, calls OnClose, which raises the Closed event. Text is a dependency
 * property so bindings can supply it, with an empty string by default.
 */
using CommunityToolkit.Mvvm.Input;
using System;
using System.Windows;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for TextLogDialog.xaml
/// </summary>
internal partial class TextLogDialog : PopupDialog
{
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register
    (
        nameof(Text),
        typeof(string),
        typeof(TextLogDialog),
        new PropertyMetadata(string.Empty)
    );

    public string Text
    {
        get => (string)this.GetValue(TextProperty);
        set
        {
            // Ordinal comparison skips identical text, so setting the same string raises no change
            // notification.
            if (string.Equals(this.Text, value, StringComparison.Ordinal))
                return;

            SetValue(TextProperty, value);

            OnPropertyChanged(nameof(Text));
        }
    }

    private RelayCommand _closeCommand;
    public RelayCommand CloseCommand
    {
        get => _closeCommand;
        set
        {
            if (Equals(_closeCommand, value))
                return;

            _closeCommand = value;

            OnPropertyChanged(nameof(CloseCommand));
        }
    }

    public event EventHandler Closed;
    private void OnClose()
    {
        // Nothing happens if no owner has subscribed.
        Closed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextLogDialog"/> class.
    /// </summary>
    public TextLogDialog()
    {
        InitializeComponent();

        this.CloseCommand = new RelayCommand(OnClose);
    }
}
