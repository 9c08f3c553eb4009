/*
 * Provides a toolbar button with a command, caption and image, whose context menu opens above it
 * and also opens on a left click. The constructor sets the menu placement. Once the control has
 * loaded, it attaches a left-click menu behavior to itself and a separator behavior to its
 * ContextMenu, both from Analytic.Engine.Wpf.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using Analytic.Engine.Wpf;

using Microsoft.Xaml.Behaviors;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for AppToolbarButton.xaml
/// </summary>
public partial class AppToolbarButton : UserControl
{
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(AppToolbarButton), new PropertyMetadata());
    /// <summary>
    /// Until a caller sets Text, the button shows this default caption.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(AppToolbarButton), new PropertyMetadata("Button Text"));
    public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(nameof(ImageSource), typeof(ImageSource), typeof(AppToolbarButton), new PropertyMetadata());

    public ICommand Command
    {
        get { return (ICommand)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }

    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }

    public ImageSource ImageSource
    {
        get { return (ImageSource)GetValue(ImageSourceProperty); }
        set { SetValue(ImageSourceProperty, value); }
    }

    public AppToolbarButton()
    {
        InitializeComponent();

        // Behaviors are attached on Loaded rather than in the constructor, so that a ContextMenu
        // set by the consuming markup after construction is already assigned.
        Loaded += Initialize;

        SetValue(ContextMenuService.PlacementProperty, PlacementMode.Top);
    }

    private void Initialize(object sender, RoutedEventArgs e)
    {
        Loaded -= Initialize;

        // This behavior gets the same top placement and this control as its target, so a
        // left-click menu appears where a right-click menu would.
        LeftClickContextMenuBehavior leftClickContextMenuBehavior = new LeftClickContextMenuBehavior
        {
            Placement = PlacementMode.Top,
            PlacementTarget = this
        };

        Interaction.GetBehaviors(this).Add(leftClickContextMenuBehavior);

        ContextMenu contextMenu = ContextMenu;
        // A button without a menu at load time gets only the left-click behavior. A menu assigned
        // later gets no separator behavior.
        if (contextMenu != null)
        {
            RemoveConsecutiveSeparatorBehavior removeConsecutiveSeparatorBehavior = new RemoveConsecutiveSeparatorBehavior();

            Interaction.GetBehaviors(contextMenu).Add(removeConsecutiveSeparatorBehavior);
        }
    }
}
