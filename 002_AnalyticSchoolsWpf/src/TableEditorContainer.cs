/*
 * A content control that exposes the item list, selected item, wait flag, item name and layout
 * settings as dependency properties for its template and bindings. It reports validation errors
 * through IDataErrorInfo. Validation applies only while the selected item is a
 * ValidatingObservableObject whose IsValidating is true; in that state a blank ItemName yields an
 * error for the ItemName column.
 */
using System.ComponentModel;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

public class TableEditorContainer : ContentControl, IDataErrorInfo {
    public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items),
        typeof(IEnumerable), typeof(TableEditorContainer), new PropertyMetadata(null));

    /// <summary>
    /// Binds two-way by default, so a binding on SelectedItem writes the selection back to its
    /// source without Mode=TwoWay.
    /// </summary>
    public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem),
        typeof(object), typeof(TableEditorContainer),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public static readonly DependencyProperty ShowWaitProperty = DependencyProperty.Register(nameof(ShowWait),
        typeof(bool), typeof(TableEditorContainer), new PropertyMetadata(false));

    /// <summary>
    /// Also two-way by default, and it starts as an empty string, which the indexer reports as
    /// blank while validating.
    /// </summary>
    public static readonly DependencyProperty ItemNameProperty = DependencyProperty.Register(nameof(ItemName),
        typeof(string), typeof(TableEditorContainer),
        new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Registered under the name DefaultEditPanelWidth, with a default of 1.5 star: a column using
    /// it takes 1.5 times the share of a 1* column.
    /// </summary>
    public static readonly DependencyProperty DefaultListboxPanelWidthProperty = DependencyProperty.Register(
        nameof(DefaultEditPanelWidth),
        typeof(GridLength), typeof(TableEditorContainer), new PropertyMetadata(new GridLength(1.5, GridUnitType.Star)
        ));
		
	/// <summary>
	/// The metadata default is a single brush object, shared by every instance that does not set
	/// its own.
	/// </summary>
	public static readonly DependencyProperty ToolbarBackgroundProperty = DependencyProperty.Register(nameof(ToolbarBackground), 
		typeof(Brush), typeof(TableEditorContainer), new PropertyMetadata(new SolidColorBrush(Colors.Blue)));

    public IEnumerable Items {
        get { return (IEnumerable) GetValue(ItemsProperty); }
        set { SetValue(ItemsProperty, value); }
    }

    /// <summary>
    /// Title and ItemNameText are plain CLR properties, not dependency properties, so they can be
    /// set directly but cannot be binding targets.
    /// </summary>
    public string Title { get; set; } = "";

    public object SelectedItem {
        get { return (object) GetValue(SelectedItemProperty); }
        set { SetValue(SelectedItemProperty, value); }
    }

    public bool ShowWait {
        get { return (bool) GetValue(ShowWaitProperty); }
        set { SetValue(ShowWaitProperty, value); }
    }

    public string ItemName {
        get { return (string) GetValue(ItemNameProperty); }
        set { SetValue(ItemNameProperty, value); }
    }

    public string ItemNameText { get; set; } = "";

    public GridLength DefaultEditPanelWidth {
        get { return (GridLength) GetValue(DefaultListboxPanelWidthProperty); }
        set { SetValue(DefaultListboxPanelWidthProperty, value); }
    }
    
    public Brush ToolbarBackground {
	    get { return (Brush) GetValue(ToolbarBackgroundProperty); }
        set { SetValue(ToolbarBackgroundProperty, value); }
    }

    /// <summary>
    /// Returns null, meaning there is no object-level error; only per-column errors come from the
    /// indexer.
    /// </summary>
    public string Error {
        get { return null; }
    }

    public string this[string columnName] {
        get {
            // The comparison with != true covers both cases at once: a selected item of another
            // type (null) and IsValidating being false.
            if ((SelectedItem as ValidatingObservableObject)?.IsValidating != true)
                return null;

            // ItemName is the only column checked; every other column returns no error.
            if (columnName == "ItemName") {
                if (ItemName == "")
                    return "Cannot be blank";
            }

            return null;
        }
    }
}
