/*
 * Makes a button act on mouse-down instead of mouse-up. The preview left-button handler marks the
 * press handled, so the base Button never sees it. It then either runs ShiftClickCommand when left
 * Shift is down, or focuses the button and invokes it through its automation peer, which raises
 * Click and runs Command. Each instance attaches a FocusedElementBindingUpdateBehavior in its
 * constructor.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace Analytic.Engine.Wpf
{
    public class FlatButton : Button
    {
        public static readonly DependencyProperty HighlightBrushProperty =
            DependencyProperty.Register("HighlightBrush", typeof(Brush), typeof(FlatButton), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(80, 80, 80))));

        public static readonly DependencyProperty DisableShadowProperty =
            DependencyProperty.Register("DisableShadow", typeof(bool), typeof(FlatButton), new PropertyMetadata(false));

        public static readonly DependencyProperty ShiftClickCommandProperty =
            DependencyProperty.Register("ShiftClickCommand", typeof(ICommand), typeof(FlatButton), new PropertyMetadata(null));

        public Brush HighlightBrush
        {
            get { return (Brush)GetValue(HighlightBrushProperty); }
            set { SetValue(HighlightBrushProperty, value); }
        }

        public bool DisableShadow
        {
            get { return (bool)GetValue(DisableShadowProperty); }
            set { SetValue(DisableShadowProperty, value); }
        }

        public ICommand ShiftClickCommand
        {
            get { return (ICommand)GetValue(ShiftClickCommandProperty); }
            set { SetValue(ShiftClickCommandProperty, value); }
        }
        
        private FocusedElementBindingUpdateBehavior BindingBehavior { get; set; } = new FocusedElementBindingUpdateBehavior();

        public FlatButton()
        {
            PreviewMouseLeftButtonDown += OnLeftMouseButtonDownPreview;
            BindingBehavior.Attach(this);
        }

        private void OnLeftMouseButtonDownPreview(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;

                // Only the left Shift key is checked; right Shift falls through to a normal click.
                // KeyStates is a flag set, so the Down bit is masked out.
                var key = Keyboard.GetKeyStates(Key.LeftShift);
                if (ShiftClickCommand != null &&
                    (key & KeyStates.Down) > 0)
                {
                    // Runs with a null parameter and without calling CanExecute, and the button
                    // does not take focus.
                    ShiftClickCommand.Execute(null);
                    return;
                }

                Focus();

                // Invoking through the peer honours IsEnabled: on a disabled button the peer's
                // Invoke throws, and the catch below releases the event.
                var peer = new ButtonAutomationPeer(this);
                if (peer.GetPattern(PatternInterface.Invoke) is IInvokeProvider invokeProv)
                    invokeProv.Invoke();
            }
            catch (ElementNotEnabledException)
            {
                // When the peer reports the button as not enabled, the event is left
                // unhandled so WPF's normal mouse handling runs.
                e.Handled = false;
            }
        }
    }
}
