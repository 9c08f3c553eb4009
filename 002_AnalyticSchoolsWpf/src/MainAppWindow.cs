/*
 * Top-level application window: closing it shuts down the whole application, minimizing or
 * restoring it is mirrored onto every other open window, and each move resyncs the overlay
 * window's bounds.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf;

public class MainAppWindow : CustomWindow, IUIHost
{
    protected bool HandlesChildWindowStates { get; set; } = true;

    public MainAppWindow()
    {
        ResetWindowPositionCommand = new RelayCommand(ResetWindowPosition);

        this.AutoSetPosition = false;
        this.LocationChanged += this.HandleLocationChanged;
    }

    void HandleLocationChanged(object? sender, EventArgs e)
    {
        // If no overlay window has been constructed yet, the null-conditional call does nothing.
        InvisibleWindow.Instance?.UpdatePosition();
    }

    protected override void OnCloseClicked()
    {
        CloseApplication();
    }

    public virtual void CloseApplication()
    {
        // Runs the closing logic directly with a fresh, uncancelled argument, so the application
        // shuts down without going through a window Close call.
        OnClosing(new CancelEventArgs());
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);
        Application.Current.Shutdown();
    }

    protected override void OnStateChanged(EventArgs e)
    {
        base.OnStateChanged(e);

        if (HandlesChildWindowStates)
        {
            var windowState = this.WindowState;

            // Maximized is not propagated, so the other windows keep their own state when the main
            // window is maximized.
            if (windowState == WindowState.Minimized || windowState == WindowState.Normal)
            {
                //Take Care of child Window

                foreach (var childWindow in Application.Current.Windows.Cast<Window>().Where(x => x != this))
                {
                    childWindow.WindowState = windowState;
                }
            }
        }



    }

    public RelayCommand ResetWindowPositionCommand { get; set; }
    public void ResetWindowPosition()
    {
        this.Left = 0;
        this.Top = 0;
    }
}
