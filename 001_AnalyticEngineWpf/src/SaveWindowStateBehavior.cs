/*
 * Saves and restores a window's size, position and state through an ISettings store, with keys
 * prefixed by WindowName. Settings load when the behavior attaches and again whenever Settings
 * gets a non-null value. After that, size, state and location changes save the current values. The
 * Initialized flag stops saving until a load has finished, so size changes made while loading do
 * not overwrite stored values.
 */
using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using Point = System.Windows.Point;

namespace Analytic.Engine.Wpf;

public class SaveWindowStateBehavior : Behavior<Window>
{
    /// <summary>
    /// A Settings binding that resolves after attach triggers a load then.
    /// </summary>
    public static readonly DependencyProperty SettingsProperty =
        DependencyProperty.Register(nameof(Settings), typeof(ISettings), typeof(SaveWindowStateBehavior),
                                    new PropertyMetadata(OnSettingsChanged));

    /// <summary>
    /// Key prefix, e.g. "Main" gives "MainWindowWidth", "MainWindowX" and so on.
    /// </summary>
    public static readonly DependencyProperty WindowNameProperty =
        DependencyProperty.Register(nameof(WindowName), typeof(string), typeof(SaveWindowStateBehavior),
                                    new PropertyMetadata("Default"));

    /// <summary>
    /// When true, the stored size is neither applied nor checked.
    /// </summary>
    public static readonly DependencyProperty DisableResizeProperty = DependencyProperty.Register(nameof(DisableResize),
        typeof(bool), typeof(SaveWindowStateBehavior), new PropertyMetadata(false));

    public static readonly DependencyProperty DefaultWidthProperty = DependencyProperty.Register(nameof(DefaultWidth),
        typeof(int), typeof(SaveWindowStateBehavior), new PropertyMetadata(600));

    public static readonly DependencyProperty DefaultHeightProperty = DependencyProperty.Register(
        nameof(DefaultHeight), typeof(int), typeof(SaveWindowStateBehavior), new PropertyMetadata(600));

    public ISettings Settings
    {
        get => (ISettings)GetValue(SettingsProperty);
        set => SetValue(SettingsProperty, value);
    }

    public string WindowName
    {
        get => (string)GetValue(WindowNameProperty);
        set => SetValue(WindowNameProperty, value);
    }

    public bool DisableResize
    {
        get => (bool)GetValue(DisableResizeProperty);
        set => SetValue(DisableResizeProperty, value);
    }

    public int DefaultWidth
    {
        get => (int)GetValue(DefaultWidthProperty);
        set => SetValue(DefaultWidthProperty, value);
    }

    public int DefaultHeight
    {
        get => (int)GetValue(DefaultHeightProperty);
        set => SetValue(DefaultHeightProperty, value);
    }

    private static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not SaveWindowStateBehavior obj)
            return;
        if (e.NewValue is not null)
            obj.LoadSettings();
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.SizeChanged += Window_SizeChanged;
        AssociatedObject.StateChanged += Window_StateChanged;
        AssociatedObject.LocationChanged += OnLocationChanged;
        LoadSettings();
    }

    protected override void OnDetaching()
    {
        AssociatedObject.SizeChanged -= Window_SizeChanged;
        AssociatedObject.StateChanged -= Window_StateChanged;
        AssociatedObject.LocationChanged -= OnLocationChanged;
        base.OnDetaching();
    }

    private void OnLocationChanged(object sender, System.EventArgs e)
    {
        SaveSettings();
    }

    private bool Initialized { get; set; }

    private void Window_StateChanged(object sender, System.EventArgs e)
    {
        SaveSettings();
    }

    private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        SaveSettings();
    }

    private void LoadSettings()
    {
        if (AssociatedObject is null)
            return;

        if (Settings is null)
            return;

        // -1 for size and -99999 for position are the defaults returned for missing keys and mark
        // those keys as never saved.
        var w = Settings.GetValue(WindowName + "WindowWidth", "-1").ToDouble(0);
        var h = Settings.GetValue(WindowName + "WindowHeight", "-1").ToDouble(0);
        var x = Settings.GetValue(WindowName + "WindowX", "-99999").ToDouble(0);
        var y = Settings.GetValue(WindowName + "WindowY", "-99999").ToDouble(0);
        var st = Settings.GetValue(WindowName + "WindowState", "");
        // A missing or unparseable state falls back to Normal.
        if (!System.Enum.TryParse(st, out WindowState state))
            state = WindowState.Normal;

        if (DisableResize)
        {
            w = 1;
            h = 1;
        }
        else
        {
            if (w == -1)
                w = DefaultWidth;
            if (h == -1)
                h = DefaultHeight;

            // If either coordinate is missing, both fall back to 100,100.
            if (x == -99999 || y == -99999)
            {
                x = 100;
                y = 100;
            }
        }

        // If the rectangle is out of bounds, the size is still applied but position and state stay
        // as the window has them.
        var isOutOfBounds = WindowBoundsChecker.IsOutOfBounds(x, y, w, h);

        if (!DisableResize)
        {
            AssociatedObject.Width = w;
            AssociatedObject.Height = h;
        }

        if (!isOutOfBounds)
        {
            AssociatedObject.Left = x;
            AssociatedObject.Top = y;
            AssociatedObject.WindowState = state;
        }

        Initialized = true;
    }

    private void SaveSettings()
    {
        if (Settings is null || !Initialized)
            return;

        var state = AssociatedObject.WindowState;
        // A minimized window is stored as Normal, so it never reopens minimized.
        if (state == WindowState.Minimized)
            state = WindowState.Normal;

        Settings.SetValue(WindowName + "WindowState", state.ToString());

        // Size and position are stored only in Normal state, so maximizing or minimizing keeps the
        // last normal bounds.
        if (AssociatedObject.WindowState == WindowState.Normal)
        {
            Settings.SetValue(WindowName + "WindowWidth", AssociatedObject.Width.ToString());
            Settings.SetValue(WindowName + "WindowHeight", AssociatedObject.Height.ToString());
            Settings.SetValue(WindowName + "WindowX", AssociatedObject.Left.ToString());
            Settings.SetValue(WindowName + "WindowY", AssociatedObject.Top.ToString());
        }
    }
}

/// <summary>
/// String key-value store used by SaveWindowStateBehavior; GetValue returns the given default when
/// a key is absent.
/// </summary>
public interface ISettings
{
    bool SetValue(string key, string value);
    string GetValue(string key, string deafaultValue);
}
