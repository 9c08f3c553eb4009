/*
 * Keeps a report header or footer in step with three columns of editable text boxes, one line of
 * text per box. When the data context changes, LoadHeader builds a TextBox for every left, centre
 * and right item. Whenever focus leaves a box, UpdateHeader rebuilds the item lists from the
 * panels. Each box carries its own ObservableFontInfo in Tag, and focusing a box puts that object
 * in Font, so the font bar edits the focused line. The Up, Down, Enter and Backspace keys move
 * between, split and join lines, and a popup inserts field tokens at the caret.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// Interaction logic for HeaderEditor.xaml
    /// </summary>
    internal partial class HeaderEditor : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with three names, and the constructor adds SupportedReportFonts.Fonts after them.
        /// The font bar's combo box takes its items from this list.
        /// </summary>
        ObservableCollection<string> availableFonts =
            new ObservableCollection<string>()
            {
                "Arial",
                "Courier New",
                "Calibri"
            };

        public ObservableCollection<string> AvailableFonts
        {
            get
            {
                return availableFonts;
            }
            set
            {
                if (object.Equals(availableFonts, value))
                {
                    return;
                }
                availableFonts = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Notify any property listeners that the given property value has changed
        /// </summary>
        /// <param name="propertyName"></param>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this with no
        /// argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Registered with a default of false. The wrapper raises PropertyChanged only when the
        /// value is set through the property, because bindings and direct SetValue calls skip the
        /// wrapper.
        /// </summary>
        public static readonly DependencyProperty IsFooterProperty = DependencyProperty.Register(
            nameof(IsFooter),
            typeof(bool),
            typeof(HeaderEditor),
            new PropertyMetadata(false)
            );

        public bool IsFooter
        {
            get
            {
                return (bool)GetValue(IsFooterProperty);
            }
            set
            {
                if (IsFooter == value)
                {
                    return;
                }
                SetValue(IsFooterProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to true while the field popup is open, and set back to false by both popup buttons.
        /// Like IsFooter, it notifies only through its wrapper.
        /// </summary>
        public static readonly DependencyProperty IsOverlayShownProperty = DependencyProperty.Register(
            nameof(IsOverlayShown),
            typeof(bool),
            typeof(HeaderEditor),
            new PropertyMetadata(false)
            );

        public bool IsOverlayShown
        {
            get
            {
                return (bool)GetValue(IsOverlayShownProperty);
            }
            set
            {
                if (IsOverlayShown == value)
                {
                    return;
                }
                SetValue(IsOverlayShownProperty, value);
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// The header being edited, taken from the DataContext. LoadHeader and UpdateHeader both
        /// throw InvalidNullStateException while it is null.
        /// </summary>
        ObservableReportHeader header;
        public ObservableReportHeader Header
        {
            get
            {
                return header;
            }
            set
            {
                if (object.Equals(header, value))
                {
                    return;
                }
                header = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Font of the most recently focused text box. The font bar binds its DataContext to this,
        /// so changing size or toggling bold edits the same ObservableFontInfo object held in that
        /// box's Tag, and the box's own bindings restyle it at once.
        /// </summary>
        ObservableFontInfo font;
        public ObservableFontInfo Font
        {
            get
            {
                return font;
            }
            set
            {
                if (object.Equals(font, value))
                {
                    return;
                }
                font = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Drives the popup's IsOpen one way. Only InsertSpecialField sets it to true, and the OK
        /// and Cancel handlers clear it.
        /// </summary>
        bool specialFieldPopupVisible = false;
        public bool SpecialFieldPopupVisible
        {
            get
            {
                return specialFieldPopupVisible;
            }
            set
            {
                if (specialFieldPopupVisible == value)
                {
                    return;
                }
                specialFieldPopupVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The last text box to receive focus. It stays set while the popup is open, which is how
        /// the OK handler knows where to insert a field.
        /// </summary>
        TextBox focusedTextBox;
        TextBox FocusedTextBox
        {
            get
            {
                return focusedTextBox;
            }
            set
            {
                if (object.Equals(focusedTextBox, value))
                {
                    return;
                }
                focusedTextBox = value;
                OnPropertyChanged();
            }
        }

        RelayCommand insertSpecialFieldCommand;
        public RelayCommand InsertSpecialFieldCommand
        {
            get
            {
                return insertSpecialFieldCommand;
            }
            set
            {
                if (object.Equals(insertSpecialFieldCommand, value))
                {
                    return;
                }
                insertSpecialFieldCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Run by the font bar's Insert Field button through InsertSpecialFieldCommand. It only
        /// opens the popup, and the insertion itself happens in OnSpecialFieldOK.
        /// </summary>
        public void InsertSpecialField()
        {
            SpecialFieldPopupVisible = true;
            IsOverlayShown = true;
        }

        /// <summary>
        /// InitializeComponent must run first so that the three panels exist before any handler
        /// uses them. Header stays null until the DataContextChanged handler runs.
        /// </summary>
        public HeaderEditor()
        {
            InitializeComponent();
            AvailableFonts.AddRange(SupportedReportFonts.Fonts);
            DataContextChanged += OnDataContextChange;
            // LostFocus bubbles up from child elements, so this fires each time any text box loses
            // focus and writes the panels back into Header.
            LostFocus += OnLostFocus;
            InsertSpecialFieldCommand = new RelayCommand(() => InsertSpecialField());
        }

        void OnLostFocus(object sender, RoutedEventArgs e)
        {
            UpdateHeader();
        }

        /// <summary>
        /// The new DataContext must be an ObservableReportHeader. Any other type fails the cast,
        /// and a null value makes LoadHeader throw.
        /// </summary>
        void OnDataContextChange(object sender, DependencyPropertyChangedEventArgs e)
        {
            Header = (ObservableReportHeader)e.NewValue;
            LoadHeader();
        }

        /// <summary>
        /// Builds one line of the editor. The font is stored in Tag, where UpdateHeader and
        /// OnTextBoxFocus read it back, and every font-related property of the box is bound one way
        /// to it. When no font is given, each box gets a new Calibri 8-point font with no options,
        /// so two lines never share a default font object.
        /// </summary>
        TextBox CreateTextBox(string initialText = "", ObservableFontInfo font = null)
        {
            TextBox textBox = new TextBox()
            {
                Text = initialText
            };
            // Every box gets the key and focus handlers, including boxes created by Enter, so
            // navigation also works on new lines.
            textBox.PreviewKeyDown += OnTextBoxPreviewKeyDown;
            textBox.GotFocus += OnTextBoxFocus;
            if (font == null)
            {
                font = new ObservableFontInfo(
                    new FontInfo("Calibri", 8.0f, FontInfo.FontOptions.Regular)
                    );
            }
            textBox.Tag = font;

            // Each binding reads the PropertyPath set in its initializer, which replaces the path
            // string given to the constructor. Font size is PointSize passed through
            // DoubleScalingConverter with a scale factor of 1.5.
            textBox.SetBinding(
                TextBox.FontSizeProperty,
                new Binding("FontSize")
                {
                    Source = font,
                    Path = new PropertyPath(nameof(ObservableFontInfo.PointSize)),
                    Converter = new DoubleScalingConverter()
                    {
                        ScaleFactor = 1.5
                    }
                }
            );

            textBox.SetBinding(
                TextBox.FontFamilyProperty,
                new Binding("FontFamily")
                {
                    Source = font,
                    Path = new PropertyPath(nameof(ObservableFontInfo.Typeface)),
                }
            );

            textBox.SetBinding(
                TextBox.FontWeightProperty,
                new Binding("FontWeight")
                {
                    Source = font,
                    Path = new PropertyPath(nameof(ObservableFontInfo.IsBold)),
                    Converter = new BoldFontWeightConverter()
                }
            );

            textBox.SetBinding(
                TextBox.FontStyleProperty,
                new Binding("FontStyle")
                {
                    Source = font,
                    Path = new PropertyPath(nameof(ObservableFontInfo.IsItalics)),
                    Converter = new ItalicFontStyleConverter()
                }
            );

            textBox.SetBinding(
                TextBox.TextDecorationsProperty,
                new Binding("TextDecorations")
                {
                    Source = font,
                    Path = new PropertyPath(nameof(ObservableFontInfo.IsUnderline)),
                    Converter = new UnderlineTextDecorationsConverter()
                }
            );

            textBox.SetBinding(
                TextBox.ForegroundProperty,
                new Binding("Foreground")
                {
                    Source = font,
                    Path = new PropertyPath(nameof(ObservableFontInfo.Color)),
                    Converter = new ColorToBrushConverter()
                }
            );
            return textBox;
        }

        /// <summary>
        /// Clears all three item lists and refills them in panel order, one item per text box,
        /// using its text and the font object from Tag. Every panel child is cast to TextBox, so
        /// the panels may hold only text boxes. The items are new objects each time, but their
        /// fonts are the same instances the boxes are bound to.
        /// </summary>
        void UpdateHeader()
        {
            if (Header == null)
            {
                throw new InvalidNullStateException(nameof(Header));
            }
            Header.LeftItems.Clear();
            Header.CenterItems.Clear();
            Header.RightItems.Clear();

            Header.LeftItems.AddRange(
                LeftPanel.Children.Cast<TextBox>().Select(
                    x => new ObservableReportHeaderItem(x.Text, (ObservableFontInfo)x.Tag)
                )
            );
            Header.CenterItems.AddRange(
                CenterPanel.Children.Cast<TextBox>().Select(
                    x => new ObservableReportHeaderItem(x.Text, (ObservableFontInfo)x.Tag)
                )
            );
            Header.RightItems.AddRange(
                RightPanel.Children.Cast<TextBox>().Select(
                    x => new ObservableReportHeaderItem(x.Text, (ObservableFontInfo)x.Tag)
                )
            );
        }

        /// <summary>
        /// When the sender is not a TextBox, FocusedTextBox becomes null and Font keeps its current
        /// value.
        /// </summary>
        void OnTextBoxFocus(object sender, RoutedEventArgs e)
        {
            FocusedTextBox = sender as TextBox;
            if (FocusedTextBox == null)
            {
                return;
            }
            Font = (ObservableFontInfo)FocusedTextBox.Tag;
        }

        /// <summary>
        /// A line's position: its column and its zero-based index in that column's panel.
        /// </summary>
        class TextBoxLocation
        {
            public HeaderColumn Column { get; set; }
            public int Index {  get; set; }
        }

        /// <summary>
        /// Searches the left, centre and right panels in that order and returns the first match. It
        /// returns null for a null box or for a box it does not find. The key handler uses the
        /// returned Index directly as a position in that panel's Children.
        /// </summary>
        TextBoxLocation FindTextBox(TextBox textBox)
        {
            // Pairs each box with its position and returns the position of the first box that is
            // the same instance, or -1 when there is none.
            int FindInList(TextBox findingTextBox, IEnumerable<TextBox> textBoxesToSearch)
            {
                return
                    textBoxesToSearch.Select((TextBox d, int index) => new { textBox = d, index = index }).
                    FirstOrDefault(x => x.textBox == findingTextBox)?.index ?? -1;
            }
            if (textBox == null)
            {
                return null;
            }
            int index = FindInList(textBox, LeftPanel.FindVisualChildren<TextBox>());
            if (index >= 0)
            {
                return new TextBoxLocation()
                {
                    Index = index,
                    Column = HeaderColumn.Left
                };
            }
            index = FindInList(textBox, CenterPanel.FindVisualChildren<TextBox>());
            if (index >= 0)
            {
                return new TextBoxLocation()
                {
                    Index = index,
                    Column = HeaderColumn.Center
                };
            }
            index = FindInList(textBox, RightPanel.FindVisualChildren<TextBox>());
            if (index >= 0)
            {
                return new TextBoxLocation()
                {
                    Index = index,
                    Column = HeaderColumn.Right
                };
            }
            return null;
        }

        /// <summary>
        /// Replaces the panels' contents with boxes built from Header's three lists, reusing each
        /// item's font object. A column with no items still gets one empty default box, so there is
        /// always a line to click into.
        /// </summary>
        void LoadHeader()
        {
            void LoadPanel(StackPanel panel, ObservableCollection<ObservableReportHeaderItem> items)
            {
                panel.Children.Clear();
                foreach (ObservableReportHeaderItem item in items)
                {
                    panel.Children.Add(CreateTextBox(item.Text, item.Font));
                }
                if (panel.Children.Count == 0)
                {
                    panel.Children.Add(CreateTextBox());
                }
            }
            if (Header == null)
            {
                throw new InvalidNullStateException(nameof(Header));
            }
            LoadPanel(LeftPanel, Header.LeftItems);
            LoadPanel(CenterPanel, Header.CenterItems);
            LoadPanel(RightPanel, Header.RightItems);
        }

        /// <summary>
        /// Maps a column to its panel. Any value other than Left, Center or Right throws.
        /// </summary>
        StackPanel GetPanel(HeaderColumn column)
        {
            switch (column)
            {
                case HeaderColumn.Left:
                    {
                        return LeftPanel;
                    }
                case HeaderColumn.Center:
                    {
                        return CenterPanel;
                    }
                case HeaderColumn.Right:
                    {
                        return RightPanel;
                    }
                default:
                    {
                        throw new Exception("Invalid HeaderColumn");
                    }
            }
        }

        /// <summary>
        /// Runs before the TextBox handles the key. Up and Down move to the neighbouring line and
        /// put the caret at its end. On the first or last line they return without setting Handled,
        /// so the box's own handling runs. Keys that are not handled here pass through to the box,
        /// so typing works normally.
        /// </summary>
        void OnTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBoxLocation location = FindTextBox(sender as TextBox);
            if (location == null)
            {
                return;
            }

            if (e.Key == Key.Up)
            {
                if (location.Index == 0)
                {
                    return;
                }
                TextBox previousTextBox = (TextBox)GetPanel(location.Column).Children[location.Index - 1];
                Keyboard.Focus(previousTextBox);
                previousTextBox.CaretIndex = previousTextBox.Text.Length;
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                StackPanel panel = GetPanel(location.Column);
                if (location.Index >= (panel.Children.Count - 1))
                {
                    return;
                }
                TextBox nextTextBox = (TextBox)panel.Children[location.Index + 1];
                Keyboard.Focus(nextTextBox);
                nextTextBox.CaretIndex = nextTextBox.Text.Length;
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                // Splits the line at the caret. For "Hello world" with the caret at 5, this box
                // keeps "Hello" and a new box below it gets " world". The new box gets a default
                // font, not this line's font.
                StackPanel panel = GetPanel(location.Column);
                TextBox textBox = (TextBox)panel.Children[location.Index];
                string restOfText = textBox.Text.Substring(textBox.CaretIndex);
                textBox.Text = textBox.Text.Substring(0, textBox.CaretIndex);
                TextBox newTextBox = CreateTextBox(restOfText);
                panel.Children.Insert(location.Index + 1, newTextBox);
                Keyboard.Focus(newTextBox);
                e.Handled = true;
            }
            else if (e.Key == Key.Back)
            {
                // Backspace joins lines only when the caret is at 0 on a line below the first. In
                // every other case the TextBox deletes a character as usual.
                if (location.Index == 0)
                {
                    return;
                }
                StackPanel panel = GetPanel(location.Column);
                TextBox textBox = (TextBox)panel.Children[location.Index];
                if (textBox.CaretIndex != 0)
                {
                    return;
                }
                // Appends this line to the previous one, removes this box and places the caret at
                // the join. For example, "Page" followed by "One" gives "PageOne" with the caret
                // at 4. The removed box's font goes with it.
                string restOfText = textBox.Text;
                TextBox previousTextBox = (TextBox)panel.Children[location.Index - 1];
                int caretIndex = previousTextBox.Text.Length;
                previousTextBox.Text = previousTextBox.Text + restOfText;
                panel.Children.RemoveAt(location.Index);
                Keyboard.Focus(previousTextBox);
                previousTextBox.CaretIndex = caretIndex;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The popup closes first, so it closes even when nothing is inserted. With no selection,
        /// or a label that maps to no token, the handler returns quietly. With no focused text box
        /// it throws InvalidNullStateException.
        /// </summary>
        void OnSpecialFieldOK(object sender, RoutedEventArgs e)
        {
            SpecialFieldPopupVisible = false;
            IsOverlayShown = false;
            if (SpecialFieldListBox.SelectedIndex == -1)
            {
                return;
            }
            if (FocusedTextBox == null)
            {
                throw new InvalidNullStateException(nameof(FocusedTextBox));
            }
            string selection = (SpecialFieldListBox.SelectedItem as ListBoxItem)?.Content?.ToString();
            string fieldKey = GetFieldKey(selection);
            if (fieldKey == null)
            {
                return;
            }
            // The token goes in at the caret of the last focused box. For example, the text "Page
            // " with the caret at 5 becomes "Page &[PAGE]".
            int insertIndex = FocusedTextBox.CaretIndex;
            if (insertIndex < 0 || insertIndex > FocusedTextBox.Text.Length)
            {
                FocusedTextBox.Text += fieldKey;
            }
            FocusedTextBox.Text = FocusedTextBox.Text.Insert(insertIndex, fieldKey);
        }

        /// <summary>
        /// Maps a popup label to its field token. The labels must match the ListBoxItem contents in
        /// the XAML exactly, and any other text gives null.
        /// </summary>
        static string GetFieldKey(string selection)
        {
            switch (selection)
            {
                case "Page Number":
                    {
                        return "&[PAGE]";
                    }
                case "Total Page Count":
                    {
                        return "&[PAGES]";
                    }
                case "Date":
                    {
                        return "&[DATE]";
                    }
                case "Time":
                    {
                        return "&[TIME]";
                    }
                case "Year":
                    {
                        return "&[YEAR]";
                    }
                case "Title":
                    {
                        return "&[TITLE]";
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// Closes the popup without changing any text box.
        /// </summary>
        void OnSpecialFieldCancel(object sender, RoutedEventArgs e)
        {
            SpecialFieldPopupVisible = false;
            IsOverlayShown = false;
        }
    }
}
