/*
 * Provides the behaviour behind a title bar control: dependency properties that its markup binds
 * to by element name, click handlers that turn button presses into plain events, and a method that
 * swaps the maximize and restore buttons. The control never changes a window itself. A containing
 * window subscribes to the four click events, acts on them, and then calls UpdateWindowState so
 * the bar matches the new state. Each property wrapper returns early on an equal value, stores the
 * new value through SetValue and only then raises PropertyChanged, so a listener always reads the
 * value it is being told about.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Brush = System.Windows.Media.Brush;


namespace Analytic.Schools.Wpf;


/// <summary>
///   Interaction logic TitleBar.xaml.</summary>
public partial class TitleBar : UserControl, INotifyPropertyChanged
{
   #region Private methods

   /// <summary>
   /// Raises PropertyChanged for the calling member, because the compiler fills propertyName; a
   /// call from the Text setter passes "Text". Being protected and virtual, a derived control can
   /// add work around every notification.
   /// </summary>
   protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
   {
      // The null-conditional call makes the notification a no-op when nothing has subscribed.
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
   }

   #endregion

   #region Public properties

   #region Dependency properties

   /// <summary>
   ///   Gets or sets ButtonForeground used to contain button color.</summary>
   public static readonly DependencyProperty ButtonForegroundProperty
      = DependencyProperty.Register

      (nameof(ButtonForeground),
       typeof(Brush),
       typeof(TitleBar),
       new(new SolidColorBrush(Colors.White)));

   /// <summary>
   ///   Gets or sets InsetBackground used to contain inset color.</summary>
   public static readonly DependencyProperty InsetBackgroundProperty
      = DependencyProperty.Register

      (nameof(InsetBackground),
       typeof(Brush),
       typeof(TitleBar),
       new(new SolidColorBrush(Color.FromArgb(0x20, 0, 0, 0))));

   /// <summary>
   ///   Gets or sets Text used to contain title text.</summary>
   public static readonly DependencyProperty TextProperty
      = DependencyProperty.Register

      (nameof(Text),
       typeof(string),
       typeof(TitleBar),
       new("Title Not Set"));

   /// <summary>
   ///   Gets or sets ShowLoginInfoPanels used to contain flag for displaying login
   ///   information panels.</summary>
   public static readonly DependencyProperty ShowLoginInfoPanelsProperty
      = DependencyProperty.Register

      (nameof(ShowLoginInfoPanels),
       typeof(bool),
       typeof(TitleBar),
       new(true));

   /// <summary>
   ///   Gets or sets ClientID used to contain client IDs.</summary>
   public static readonly DependencyProperty ClientIDProperty
      = DependencyProperty.Register

      (nameof(ClientID),
       typeof(string),
       typeof(TitleBar),
       new(""));

   /// <summary>
   ///   Gets or sets UserID used to contain user IDs.</summary>
   public static readonly DependencyProperty UserIDProperty
      = DependencyProperty.Register

      (nameof (UserID),
       typeof(string),
       typeof(TitleBar),
       new (""));

   /// <summary>
   ///   Gets or sets CloneName used to contain clone names.</summary>
   public static readonly DependencyProperty CloneNameProperty
      = DependencyProperty.Register

      (nameof (CloneName),
       typeof(string),
       typeof(TitleBar),
       new (""));

   /// <summary>
   ///   Gets or sets Version used to contain version text.</summary>
   public static readonly DependencyProperty VersionProperty
      = DependencyProperty.Register

      (nameof(Version),
       typeof(string),
       typeof(TitleBar),
       new(""));

   /// <summary>
   ///   Gets or sets Year used to contain version years.</summary>
   public static readonly DependencyProperty YearProperty = DependencyProperty.Register

      (nameof(Year),
       typeof(int),
       typeof(TitleBar),
       new(0));

   /// <summary>
   ///   Gets or sets ShowTitleText used to contain flag to show the title text.
   ///   true if show title text, false if not.</summary>
   public static readonly DependencyProperty ShowTitleTextProperty
      = DependencyProperty.Register

      (nameof (ShowTitleText),
       typeof (bool),
       typeof(TitleBar),
       new (true));
   /// <summary>
   ///   Gets or sets ShowCloseButton used to contain true to show close button;
   ///   false otherwise.</summary>
   public static readonly DependencyProperty ShowCloseButtonProperty
      = DependencyProperty.Register

      (nameof(ShowCloseButton),
       typeof(bool),
       typeof(TitleBar),
       new(true));

   /// <summary>
   ///   Gets or sets ShowMinimize used to contain true to show mimize button;
   ///   false otherwise.</summary>
   public static readonly DependencyProperty ShowMinimizeProperty
      = DependencyProperty.Register

      (nameof(ShowMinimize),
       typeof(bool),
       typeof(TitleBar),
       new(true));

   /// <summary>
   ///   Gets or sets ShowMaximize used to contain true to show maximize button;
   ///   false otherwise.</summary>
   public static readonly DependencyProperty ShowMaximizeProperty
      = DependencyProperty.Register

      (nameof(ShowMaximize),
       typeof(bool),
       typeof(TitleBar),
       new(true));

   /// <summary>
   ///   Gets or sets ShowVersion used to control the display of ShowVersion.
   ///   True if displayed, false otherwise.</summary>
   public static readonly DependencyProperty ShowVersionProperty
      = DependencyProperty.Register

      (nameof(ShowVersion),
       typeof(bool),
       typeof(TitleBar),
       new(true));

   /// <summary>
   ///   Gets or sets ShowYear used to control the display of the Year.
   ///   True if displayed, false otherwise.</summary>
   public static readonly DependencyProperty ShowYearProperty
      = DependencyProperty.Register

      (nameof(ShowYear),
       typeof(bool),
       typeof(TitleBar),
       new(true));

   /// <summary>
   ///   Gets or sets ShowClone used to control the display of ShowClone.
   ///   True if displayed, false otherwise.</summary>
   public static readonly DependencyProperty ShowCloneProperty
      = DependencyProperty.Register

      (nameof(ShowClone),
       typeof(bool),
       typeof(TitleBar),
       new(true));

   /// <summary>
   ///   Gets or sets ShowClient used to control the display of ShowClient.
   ///   True if displayed, false otherwise.</summary>
   public static readonly DependencyProperty ShowClientProperty
      = DependencyProperty.Register

      (nameof(ShowClient),
       typeof(bool),
       typeof(TitleBar),
       new(true));

   /// <summary>
   ///   Gets or sets ShowUserID used to control the display of ShowUserID.
   ///   True if displayed, false otherwise.</summary>
   public static readonly DependencyProperty ShowUserIDProperty
      = DependencyProperty.Register

      (nameof(ShowUserID),
       typeof(bool),
       typeof(TitleBar),
       new(false));

   /// <summary>
   ///   Gets or sets Icon used to contain the icon for display in the TitleBar.</summary>
   public static readonly DependencyProperty IconProperty
      = DependencyProperty.Register
      (nameof(Icon),
       typeof (ImageSource),
       typeof(TitleBar),
       new PropertyMetadata(null));

   #endregion


   /// <summary>
   ///   Occurs when a property value changes.</summary>
   public event PropertyChangedEventHandler PropertyChanged;

   /// <summary>
   ///   Gets or sets ButtonForeground used to contain the brush to be utilized in drawing
   ///   the buttons.</summary>
    public System.Windows.Media.Brush ButtonForeground
    {
        // GetValue returns the effective value. Until a local value, style or binding supplies
        // one, that is the white brush created once in the registration metadata and shared by
        // every TitleBar instance.
        get => (System.Windows.Media.Brush) GetValue(ButtonForegroundProperty);
        set
        {
            // Static Equals treats two nulls as equal and otherwise defers to the brush's own
            // Equals, so assigning the brush already held returns before SetValue and raises
            // nothing.
            if (Equals(ButtonForeground, value))
                return;

            SetValue(ButtonForegroundProperty, value);

            // PropertyChanged is raised only when the value is assigned through this wrapper; a
            // binding or style writes the dependency property directly and never reaches this
            // line.
            OnPropertyChanged();
        }
    }

    /// <summary>
    ///   Gets or sets InsetBackground used to contain BackgroundBrush to be utilized in
    ///   filling the Background of the Titlebar Inset for certain buttons.</summary>
    public System.Windows.Media.Brush InsetBackground
    {
        // Until set, this reads the default black brush with alpha 0x20, which is 32 of 255 or
        // about 12.5 percent opaque. The markup paints it behind the button strip, lightly
        // darkening whatever lies under the bar there.
        get => (System.Windows.Media.Brush) GetValue(InsetBackgroundProperty);
        set
        {
            if (Equals(InsetBackground, value))
                return;

            SetValue(InsetBackgroundProperty, value);

            OnPropertyChanged();
        }
    }

    /// <summary>
    ///   Gets or sets Text used to contain title text of the Title.</summary>
    public string Text
   {
      // The title defaults to "Title Not Set", so a bar whose Text is never assigned shows that
      // placeholder while ShowTitleText is true.
      get => (string) GetValue(TextProperty);
      set
      {
         // Ordinal comparison is exact and case-sensitive: changing "math" to "Math" counts as a
         // change and is stored, while null compared with null is equal and returns early.
         if (string.Equals(Text, value, StringComparison.Ordinal))
            return;

         SetValue(TextProperty, value);

         OnPropertyChanged ();
      }
   }

    /// <summary>
    ///   Gets or sets ShowLoginInfoPanels used to contain flag for displaying login
    ///   information panels.</summary>
    public bool ShowLoginInfoPanels
    {
        get => (bool) GetValue(ShowLoginInfoPanelsProperty);
        set
        {
            if (ShowLoginInfoPanels == value)
                return;

            SetValue(ShowLoginInfoPanelsProperty, value);
            // The notification follows SetValue, so a handler that reads ShowLoginInfoPanels
            // inside its callback already sees the new value.
            OnPropertyChanged();
        }
    }

    /// <summary>
    ///   Gets or sets ClientID used to contain client IDs.</summary>
    public string ClientID
    {
        // ClientID, UserID and CloneName start as empty strings, not null, so reads return an
        // empty string until something is assigned.
        get => (string) GetValue(ClientIDProperty);
        set
        {
            // Null and the empty string compare unequal under ordinal comparison, so assigning
            // null to the default value is stored and announced.
            if (string.Equals(ClientID, value, StringComparison.Ordinal))
                return;

            SetValue(ClientIDProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    ///   Gets or sets UserID used to contain user IDs.</summary>
    public string UserID
   {
      // The value is stored whatever ShowUserID holds; the flag and the text are independent
      // properties.
      get => (string) GetValue(UserIDProperty);
      set
      {
         if (string.Equals(UserID, value, StringComparison.Ordinal))
            return;

         SetValue(UserIDProperty, value);
         OnPropertyChanged();
      }
   }

   /// <summary>
   ///   Gets or sets CloneName used to contain clone name.</summary>
   public string CloneName
   {
      get => (string) GetValue(CloneNameProperty);
      set
      {
         if (string.Equals(CloneName, value, StringComparison.Ordinal))
            return;

         SetValue(CloneNameProperty, value);
         OnPropertyChanged();
      }
   }

    /// <summary>
    ///   Gets or sets Version used to contain version text.</summary>
    public string Version
   {
      // Defaults to an empty string, and the setter accepts any text without checking its format.
      get => (string) GetValue(VersionProperty);
      set
      {
         if (string.Equals(Version, value, StringComparison.Ordinal))
            return;

         SetValue(VersionProperty, value);
         OnPropertyChanged();
      }
   }

   /// <summary>
   ///   Gets or sets Year used to contain version year.</summary>
   public int Year
   {
      // Defaults to 0, and any int is accepted with no range check, so zero or a negative year is
      // stored as given.
      get => (int) GetValue(YearProperty);
      set
      {
         // Plain int comparison: setting Year to 0 on a fresh bar matches the default, returns
         // here and raises nothing.
         if (Year == value)
            return;

         SetValue(YearProperty, value);
         OnPropertyChanged();
      }
   }

   /// <summary>
   ///    Gets or sets ShowTitle used to contain flag to control display of ShowTitle text.
   ///    True if displayed, false otherwise.</summary>
   public bool ShowTitleText
   {
      // The markup binds the title text's Visibility to this flag through
      // BooleanToVisibilityConverter, so false collapses the text and frees its space rather than
      // leaving a blank gap.
      get => (bool) GetValue(ShowTitleTextProperty);
      set
      {
         if (ShowTitleText == value)
            return;

         SetValue(ShowTitleTextProperty, value);
         OnPropertyChanged();
      }
   }

   /// <summary>
   ///   Gets or sets ShowCloseButton used to display the close button.</summary>
   public bool ShowCloseButton
   {
      // Bound to the X button's Visibility; with false the button is collapsed, so the bar can no
      // longer raise CloseClicked.
      get => (bool) GetValue(ShowCloseButtonProperty);
      set
      {
         if (ShowCloseButton == value)
            return;

         SetValue(ShowCloseButtonProperty, value);
         OnPropertyChanged();
      }
   }

   /// <summary>
   ///   Gets or sets ShowMinimize used to display the minimize button.</summary>
   public bool ShowMinimize
   {
      // Uses the same converter path as ShowCloseButton: false collapses the minimize button and
      // removes it from the strip.
      get => (bool) GetValue(ShowMinimizeProperty);
      set
      {
         if (ShowMinimize == value)
            return;

         SetValue(ShowMinimizeProperty, value);
         OnPropertyChanged();
      }
   }

   /// <summary>
   ///   Gets or sets ShowMaximize used to display the maximize button.</summary>
   public bool ShowMaximize
   {
      get => (bool) GetValue(ShowMaximizeProperty);
      set
      {
         if (ShowMaximize == value)
            return;

         SetValue(ShowMaximizeProperty, value);
         OnPropertyChanged();
      }
   }

   /// <summary>
   ///    Gets or sets ShowVersion used to control the display of Version.
   ///    True if displayed, false otherwise.</summary>
   public bool ShowVersion
   {
      get => (bool) GetValue(ShowVersionProperty);
      set
      {
         if (ShowVersion == value)
            return;

         SetValue(ShowVersionProperty, value);
         OnPropertyChanged();
      }
   }

   /// <summary>
   ///    Gets or sets ShowYear used to control the display of Year.
   ///    True if displayed, false otherwise.</summary>
   public bool ShowYear
   {
      get => (bool) GetValue(ShowYearProperty);
      set
      {
         if (ShowYear == value)
            return;

         SetValue(ShowYearProperty, value);
         OnPropertyChanged();
      }
   }

    /// <summary>
    ///    Gets or sets ShowClone used to control the display of ShowClone.
    ///    True if displayed, false otherwise.</summary>
    public bool ShowClone
    {
        get => (bool) GetValue(ShowCloneProperty);
        set
        {
            if (ShowClone == value)
                return;

            SetValue(ShowCloneProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    ///    Gets or sets ShowClient used to control the display of ShowClient.
    ///    True if displayed, false otherwise.</summary>
    public bool ShowClient
    {
        get => (bool) GetValue(ShowClientProperty);
        set
        {
            if (ShowClient == value)
                return;

            SetValue(ShowClientProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    ///    Gets or sets ShowUserID used to control the display of ShowUserID.
    ///    True if displayed, false otherwise.</summary>
    public bool ShowUserID
   {
      // Unlike the other Show flags, this one defaults to false, so it reads false until a caller
      // sets it.
      get => (bool) GetValue(ShowUserIDProperty);
      set
      {
         if (ShowUserID == value)
            return;

         SetValue(ShowUserIDProperty, value);
         OnPropertyChanged();
      }
   }

   /// <summary>
   ///    Gets or sets Icon used to control the display of the Icon used in the Titlebar.
   ///    This image will be inserted into the title at the far left of the titlebar.  It
   ///    is a .png, and should be sized appropriately.  If too large, it will force the
   ///    titlebar height larger and may result in display overrun.</summary>
   public System.Windows.Media.ImageSource Icon
    {
        // The default is null, and the Image bound to it then draws nothing; the markup docks that
        // image at the left of the title text.
        get => (System.Windows.Media.ImageSource) GetValue(IconProperty);
        set
        {
            // Equals compares the held and new ImageSource, so reassigning the same instance
            // raises no PropertyChanged.
            if (Equals(Icon, value))
                return;

            SetValue(IconProperty, value);
            OnPropertyChanged();
        }
    }

    #endregion

    #region Events

   /// <summary>
   ///   Event to notify containing windows when close is clicked.</summary>
   public event EventHandler CloseClicked;

   /// <summary>
   ///   Event to notify containing windows when minimize is clicked.</summary>
   public event EventHandler MinimizeClicked;

   /// <summary>
   ///   Event to notify containing windows when maximize is clicked.</summary>
   public event EventHandler MaximizeClicked;

    /// <summary>
    ///   Event to notify containing windows when restore is clicked.</summary>
    public event EventHandler RestoreClicked;

    /// <summary>
    ///   Create a instance of TitleBar.</summary>
    public TitleBar ()
   {
      // InitializeComponent loads the markup and assigns the named MaximizeButton and
      // RestoreButton fields. UpdateWindowState dereferences those fields, so it needs this call
      // to have run first.
      InitializeComponent ();
   }

   #endregion

   #region Event Handling

   /// <summary>
   /// Each handler re-raises with the TitleBar as sender and new EventArgs, so subscribers cannot
   /// tell which Button was pressed. With no subscriber, the click does nothing.
   /// </summary>
   private void OnCloseClicked(object sender, RoutedEventArgs e)
      => CloseClicked?.Invoke(this, new EventArgs());

   private void OnMinimizeClicked (object sender, RoutedEventArgs e)
      => MinimizeClicked?.Invoke (this, new EventArgs ());

   /// <summary>
   /// This handler is reachable only while MaximizeButton is visible, and UpdateWindowState shows
   /// that button only for states other than Maximized.
   /// </summary>
   private void OnMaximizeClicked (object sender, RoutedEventArgs e)
      => MaximizeClicked?.Invoke (this, new EventArgs ());

   /// <summary>
   /// RestoreButton starts collapsed in the markup, so this fires only after UpdateWindowState has
   /// been called with Maximized.
   /// </summary>
   private void OnRestoreClicked (object sender, RoutedEventArgs e)
      => RestoreClicked?.Invoke (this, new EventArgs ());

   #endregion

   #region Public methods

   /// <summary>
   ///   Update display according to window state.</summary>
   /// <param name="state">
   ///   State of parent window.</param>
   public void UpdateWindowState (WindowState state)
   {
      // Only Maximized swaps the pair; Normal and Minimized both show maximize and hide restore.
      // For example, a window minimized while maximized that passes Minimized here gets the
      // maximize button back.
      if (state == WindowState.Maximized)
      {
         // Collapsed rather than Hidden takes the maximize button out of the horizontal strip, so
         // restore occupies its slot instead of sitting beside an empty gap.
         MaximizeButton.Visibility = Visibility.Collapsed;
         RestoreButton.Visibility = Visibility.Visible;
      }
      else
      {
         MaximizeButton.Visibility = Visibility.Visible;
         RestoreButton.Visibility = Visibility.Collapsed;
      }
   }

   #endregion
}
