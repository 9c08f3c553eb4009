/*
 * A window without the system frame, drawn with its own TitleBar. Once loaded it finds the TitleBar
 * among its children and wires that bar's buttons to itself: close goes through OnCloseClicked,
 * minimise, maximise and restore change WindowState, and each state change is shown back on the
 * bar, and the bar's text follows the window's Title. Dragging the bar moves the window.
 * AutoSetPosition centres the window on its owner when it is first shown.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

public class CustomWindow : Window
{
    private TitleBar? titleBar;

    /// <summary>
    /// True, the default, centres the window on its owner; false leaves it where Left and Top put
    /// it.
    /// </summary>
    public bool AutoSetPosition
    {
        get => WindowStartupLocation != WindowStartupLocation.Manual;
        set => WindowStartupLocation = value ? WindowStartupLocation.CenterOwner : WindowStartupLocation.Manual;
    }

    public CustomWindow()
    {
        WindowStyle = WindowStyle.None;
        AutoSetPosition = true;
        Loaded += HandleLoaded;
    }

    private void HandleLoaded(object sender, RoutedEventArgs e)
    {
        if (titleBar != null)
            return;

        titleBar = VisualControlFinder.FindChild<TitleBar>(this);
        if (titleBar == null)
            return;

        titleBar.SetBinding(TitleBar.TextProperty, new Binding(nameof(Title)) { Source = this });
        titleBar.CloseClicked += (s, a) => OnCloseClicked();
        titleBar.MinimizeClicked += (s, a) => WindowState = WindowState.Minimized;
        titleBar.MaximizeClicked += (s, a) => WindowState = WindowState.Maximized;
        titleBar.RestoreClicked += (s, a) => WindowState = WindowState.Normal;
        titleBar.MouseLeftButtonDown += HandleTitleBarMouseDown;
        titleBar.UpdateWindowState(WindowState);
    }

    private void HandleTitleBarMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ButtonState == MouseButtonState.Pressed)
            DragMove();
    }

    protected virtual void OnCloseClicked()
    {
        Close();
    }

    protected override void OnStateChanged(EventArgs e)
    {
        base.OnStateChanged(e);
        titleBar?.UpdateWindowState(WindowState);
    }
}
