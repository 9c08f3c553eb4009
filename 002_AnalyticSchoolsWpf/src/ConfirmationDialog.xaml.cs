/*
 * Presents a yes/no confirmation, with an optional cancel, as a user control rather than a window.
 * Each answer stores its choice in DialogResult before it raises Closed, so a handler of Closed
 * can read the choice. Escape maps to cancel or to no, depending on CanCancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for ConfirmationDialog.xaml
/// </summary>
public partial class ConfirmationDialog : UserControl
{
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(ConfirmationDialog), new PropertyMetadata("Confirm"));
    public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(nameof(Message), typeof(string), typeof(ConfirmationDialog), new PropertyMetadata("Are you sure?"));
    /// <summary>
    /// Because this is false by default, Escape answers no unless a caller enables cancelling.
    /// </summary>
    public static readonly DependencyProperty CanCancelProperty = DependencyProperty.Register(nameof(CanCancel), typeof(bool), typeof(ConfirmationDialog), new PropertyMetadata(false));

    public string Title
    {
        get { return (string)GetValue(TitleProperty); }
        set { SetValue(TitleProperty, value); }
    }

    public string Message
    {
        get { return (string)GetValue(MessageProperty); }
        set { SetValue(MessageProperty, value); }
    }

    public bool CanCancel
    {
        get { return (bool)GetValue(CanCancelProperty); }
        set { SetValue(CanCancelProperty, value); }
    }

    public event EventHandler? Closed;

    /// <summary>
    /// True for yes, false for no and null for cancel. It is also null before any choice is made.
    /// </summary>
    public bool? DialogResult { get; set; }

    public ConfirmationDialog()
    {
        InitializeComponent();

        Loaded += Initialize;
    }

    private void Initialize(object sender, RoutedEventArgs e)
    {
        // Focusing Yes on load puts keyboard users on that answer first. A failure to focus is
        // ignored, so loading still completes.
        try { Keyboard.Focus(YesButton); } catch (Exception) { }
    }

    private void OnYes(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Closed?.Invoke(this, new EventArgs());
    }

    private void OnNo(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Closed?.Invoke(this, new EventArgs());
    }

    private void OnCancel(object sender, RoutedEventArgs e)
    {
        DialogResult = null;
        Closed?.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Escape goes through the same handlers as the buttons, so it also sets DialogResult and
    /// raises Closed.
    /// </summary>
    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            if (CanCancel)
                OnCancel(this, new RoutedEventArgs());
            else
                OnNo(this, new RoutedEventArgs());
        }
    }
}
