/*
 * Shows a splash overlay with a title, a line of information text and a segmented progress bar.
 * Progress and ProgressMax share one change callback, which rebuilds ProgressUnits as one true or
 * false flag per segment. The markup can then draw filled and empty segments from that collection
 * rather than from the two numbers.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for BasicSplashOverlay.xaml
/// </summary>
public partial class BasicSplashOverlay : UserControl
{
    public static readonly DependencyProperty SplashBackgroundProperty = DependencyProperty.Register(nameof(SplashBackground), typeof(Brush), typeof(BasicSplashOverlay), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(80, 80, 80))));
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(BasicSplashOverlay), new PropertyMetadata("Unset Title"));
    public static readonly DependencyProperty InformationTextProperty = DependencyProperty.Register(nameof(InformationText), typeof(string), typeof(BasicSplashOverlay), new PropertyMetadata(""));
    /// <summary>
    /// Both progress values start at 0, so the bar has no segments until ProgressMax is set.
    /// </summary>
    public static readonly DependencyProperty ProgressMaxProperty = DependencyProperty.Register(nameof(ProgressMax), typeof(int), typeof(BasicSplashOverlay), new FrameworkPropertyMetadata(0, HandleProgressChanged));
    public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register(nameof(Progress), typeof(int), typeof(BasicSplashOverlay), new FrameworkPropertyMetadata(0, HandleProgressChanged));


    public Brush SplashBackground
    {
        get { return (Brush)GetValue(SplashBackgroundProperty); }
        set { SetValue(SplashBackgroundProperty, value); }
    }

    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }

    public string InformationText
    {
        get { return (string)GetValue(InformationTextProperty); }
        set { SetValue(InformationTextProperty, value); }
    }

    public int ProgressMax
    {
        get { return (int)GetValue(ProgressMaxProperty); }
        set { SetValue(ProgressMaxProperty, value); }
    }

    public int Progress
    {
        get { return (int)GetValue(ProgressProperty); }
        set { SetValue(ProgressProperty, value); }
    }

    /// <summary>
    /// Holds one entry per unit of ProgressMax, true for the first Progress units. It is rebuilt in
    /// place rather than replaced, so bindings keep observing the same instance.
    /// </summary>
    public ObservableCollection<bool> ProgressUnits { get; set; } = new();

    public BasicSplashOverlay()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Property metadata needs a static callback, so this one forwards to the instance whose value
    /// changed.
    /// </summary>
    private static void HandleProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((BasicSplashOverlay)d).HandleProgressChanged();
    }

    private void HandleProgressChanged()
    {
        // The rebuild clears and re-adds every unit on each change, so a bar of N units raises N+1
        // collection notifications.
        ProgressUnits.Clear();

        // For example, ProgressMax 5 with Progress 2 gives true, true, false, false, false. A
        // Progress above ProgressMax fills every unit, and a ProgressMax of 0 or less leaves the
        // list empty.
        for (int i = 0; i < ProgressMax; i++)
            ProgressUnits.Add(i < Progress);
    }
}
