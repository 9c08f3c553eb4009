/*
 * Extends CustomWindow with brushes for the title bar and border, display flags, a Session value
 * and overlay support. Every property follows one pattern: return on an equal value, store it,
 * then raise PropertyChanged. The parameterless constructor gives each window its own
 * WindowOverlayDisplayer. The overload taking an IModalDialogGlobalOverlay chains to it, registers
 * that displayer with the global overlay and unregisters it once the window has closed.
 * SetOverlayDisplayer hands the same displayer to a service, and OverlayContainer searches the
 * visual tree for the overlay panel anew on each access.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Analytic.Engine.Wpf;

using Brush = System.Windows.Media.Brush;

namespace Analytic.Schools.Wpf;
/// <summary>
///   TitledCustomWindow is a customized window that has all of the features of
///   the CustomWindow, but overlays these features with a customizable titlebar
///   displaying Title and Version information.</summary>
public class TitledCustomWindow : CustomWindow, INotifyPropertyChanged, IOverlayContainer
{
   #region Private methods

   /// <summary>
   /// The compiler supplies the caller's name, so the Session setter raises PropertyChanged with
   /// "Session".
   /// </summary>
   protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
   {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
   }

   #endregion

   #region Public properties

   #region Dependency properties

   /// <summary>
   ///   Gets or sets TitlebarBrushProperty used to contain the brush to be utilized in
   ///   filling the titlebar.</summary>
   public static readonly DependencyProperty TitleBarBrushProperty
      = DependencyProperty.Register

      (nameof(TitleBarBrush),
       typeof(Brush),
       typeof(TitledCustomWindow),
       new PropertyMetadata(new SolidColorBrush(Colors.Blue)));

   /// <summary>
   ///   Gets or sets WindowBorderBrush used to contain the border brushes.</summary>
   public static readonly DependencyProperty WindowBorderBrushProperty
      = DependencyProperty.Register

      (nameof(WindowBorderBrush),
       typeof(Brush),
       typeof(TitledCustomWindow),
       new PropertyMetadata (new SolidColorBrush (Colors.Magenta)));

    /// <summary>
    /// Registers Session as a dependency property with a null default, so it can serve as a binding
    /// target and reads null until a session is assigned.
    /// </summary>
    public static readonly DependencyProperty SessionProperty
       = DependencyProperty.Register

       (nameof (Session),
          typeof (Session),
          typeof (TitledCustomWindow),
          new PropertyMetadata (null));


    /// <summary>
    ///   Gets or sets ShowLoginInfoPanels used to contain flag for displaying login
    ///   information panels.</summary>
    public static readonly DependencyProperty ShowLoginInfoPanelsProperty
        = DependencyProperty.Register

        (nameof(ShowLoginInfoPanels),
         typeof(bool),
         typeof(TitledCustomWindow),
         new(true));

   /// <summary>
   ///   Gets or sets ShowTitleText used to contain flag to show the title text.
   ///   true if show title text, false if not.</summary>
   public static readonly DependencyProperty ShowTitleTextProperty
      = DependencyProperty.Register

      (nameof (ShowTitleText),
       typeof (bool),
       typeof(TitledCustomWindow),
       new (true));
   /// <summary>
   ///   Gets or sets ShowCloseButton used to contain true to show close button;
   ///   false otherwise.</summary>
   public static readonly DependencyProperty ShowCloseButtonProperty
      = DependencyProperty.Register

      (nameof(ShowCloseButton),
       typeof(bool),
       typeof(TitledCustomWindow),
       new(true));

   /// <summary>
   ///   Gets or sets ShowMinimize used to contain true to show mimize button;
   ///   false otherwise.</summary>
   public static readonly DependencyProperty ShowMinimizeProperty
      = DependencyProperty.Register

      (nameof(ShowMinimize),
       typeof(bool),
       typeof(TitledCustomWindow),
       new(true));

   /// <summary>
   ///   Gets or sets ShowMaximize used to contain true to show maximize button;
   ///   false otherwise.</summary>
   public static readonly DependencyProperty ShowMaximizeProperty
      = DependencyProperty.Register

      (nameof(ShowMaximize),
       typeof(bool),
       typeof(TitledCustomWindow),
       new(true));

   /// <summary>
   ///   Gets or sets ShowVersion used to control the display of the Version.
   ///   True if displayed, false otherwise.</summary>
   public static readonly DependencyProperty ShowVersionProperty
      = DependencyProperty.Register

      (nameof(ShowVersion),
       typeof(bool),
       typeof(TitledCustomWindow),
       new(true));

   /// <summary>
   ///   Gets or sets ShowYear used to control the display of the Year.
   ///   True if displayed, false otherwise.</summary>
   public static readonly DependencyProperty ShowYearProperty
      = DependencyProperty.Register

      (nameof(ShowYear),
       typeof(bool),
       typeof(TitledCustomWindow),
       new(true));

   /// <summary>
   ///   Gets or sets ShowClone used to control the display of the ShowClone.
   ///   True if displayed, false otherwise.</summary>
   public static readonly DependencyProperty ShowCloneProperty
      = DependencyProperty.Register

      (nameof(ShowClone),
       typeof(bool),
       typeof(TitledCustomWindow),
       new(true));

    /// <summary>
    ///   Gets or sets ShowClient used to control the display of the ShowClient.
    ///   True if displayed, false otherwise.</summary>
    public static readonly DependencyProperty ShowClientProperty
       = DependencyProperty.Register

       (nameof (ShowClient),
        typeof (bool),
        typeof (TitledCustomWindow),
        new (true));

    /// <summary>
    ///   Gets or sets ShowUserID used to control the display of the ShowUserID.
    ///   True if displayed, false otherwise.</summary>
   public static readonly DependencyProperty ShowUserIDProperty
      = DependencyProperty.Register

      (nameof (ShowUserID),
       typeof (bool),
       typeof(TitledCustomWindow),
       new (false));

   /// <summary>
   ///   Gets or sets TitlebarIcon used to contain the icon for display in the
   ///   TitledCustomWindow.</summary>
   public static readonly DependencyProperty TitlebarIconProperty
      = DependencyProperty.Register
      (nameof(TitlebarIcon),
       typeof (ImageSource),
       typeof(TitledCustomWindow),
       new PropertyMetadata(null));

   #endregion

   /// <summary>
   ///   Occurs when a property value changes.</summary>
   public event PropertyChangedEventHandler PropertyChanged;

   /// <summary>
   ///   Gets or sets TitleBarBrush used to contain the brush to be utilized in filling
   ///   the titlebar.</summary>
    public System.Windows.Media.Brush TitleBarBrush
    {
        // Defaults to a solid blue brush that is created once in the metadata and shared by every
        // window that has not set its own.
        get => (System.Windows.Media.Brush) GetValue(TitleBarBrushProperty);
        set
        {
            if (Equals(TitleBarBrush, value))
                return;

            // SetValue stores a local value, which outranks styles and the default; on this
            // dependency property it also replaces any one-way binding previously set.
            SetValue(TitleBarBrushProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    ///   Gets or sets WindowBorderBrush used to contain the border brushes.</summary>
    public System.Windows.Media.Brush WindowBorderBrush
    {
        // Defaults to solid magenta, shared across windows in the same way as the title bar brush.
        get => (System.Windows.Media.Brush) GetValue(WindowBorderBrushProperty);
        set
        {
            if (Equals(WindowBorderBrush, value))
                return;

            SetValue(WindowBorderBrushProperty, value);
            OnPropertyChanged();
        }
    }


    /// <summary>
    /// Holds the reference exactly as assigned, with no check on its contents; null is allowed and
    /// is the starting value.
    /// </summary>
    public Session Session
    {
       get => (Session) GetValue (SessionProperty);
       set
       {
          // Static Equals calls Session's own Equals. If Session does not override it, only the
          // same instance counts as equal, so a different session with identical data is still
          // stored and announced.
          if (Equals(Session, value))
             return;

          SetValue(SessionProperty, value);
          OnPropertyChanged();
       }
    }

    /// <summary>
    ///   Gets or sets ShowLoginInfoPanels used to contain flag for displaying login
    ///   information panels.</summary>
    public bool ShowLoginInfoPanels
    {
        // Defaults to true, the same default as the TitleBar property of that name.
        get => (bool) GetValue(ShowLoginInfoPanelsProperty);
        set
        {
            if (ShowLoginInfoPanels == value)
                return;

            SetValue(ShowLoginInfoPanelsProperty, value);
            OnPropertyChanged();
        }
    }


    /// <summary>
    ///    Gets or sets ShowTitle used to contain flag to control display of ShowTitle text.
    ///    True if displayed, false otherwise.</summary>
    public bool ShowTitleText
   {
      get => (bool) GetValue(ShowTitleTextProperty);
      set
      {
         // Repeated assignment of the same flag returns here, so PropertyChanged fires once per
         // actual change.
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
    ///   Gets or sets ShowUserID used to control the display of ShowUserID.
    ///   True if displayed, false otherwise.</summary>
   public bool ShowUserID
   {
      // Defaults to false, like the TitleBar flag of the same name; every other Show flag on this
      // window defaults to true.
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
   ///   Gets or sets TitlebarIcon used to control the display of the Icon used in the
   ///   Titlebar.  This image will be inserted into the title at the far left of the
   ///   titlebar.  It is a .png, and should be sized appropriately.  If too large, it
   ///   will force the titlebar height larger and may result in display overrun.</summary>
   public System.Windows.Media.ImageSource TitlebarIcon
    {
        // Null by default. It is a separate property from the Window's own Icon, so setting one
        // leaves the other unchanged.
        get => (System.Windows.Media.ImageSource) GetValue(TitlebarIconProperty);
        set
        {
            if (Equals(TitlebarIcon, value))
                return;

            SetValue(TitlebarIconProperty, value);
            OnPropertyChanged();
        }
    }

   /// <summary>
   ///   Gets the overlay container panel found in the window's visual tree.</summary>
   public Panel OverlayContainer
      => VisualControlFinder.FindChild<OverlayContainer> (this);

   /// <summary>
   ///   Gets a OverlayDisplayer containing information about the window's overlay.</summary>
   public IOverlayDisplayer OverlayDisplayer
   {
      // Backed by a plain field rather than a dependency property, so it cannot be a binding
      // target or styled; change notice comes only from PropertyChanged.
      get => overlayDisplayer;
      set
      {
         // Reassigning the instance already held skips both the store and the notification.
         if (Equals(overlayDisplayer, value))
            return;

         overlayDisplayer = value;
         OnPropertyChanged ();
      }
   }

   #endregion

   #region Constructors

   /// <summary>
   ///   Create a instance of TitledCustomWindow.</summary>
   public TitledCustomWindow ()
   {
      // Created here so that every window, whichever constructor runs, owns a displayer tied to
      // itself. Assigning through the property raises PropertyChanged this early, but nothing has
      // subscribed yet, so it has no effect.
      OverlayDisplayer = new WindowOverlayDisplayer(this);
   }

   /// <summary>
   /// Chaining to this() first matters: the displayer must exist before it is registered below, or
   /// the call would pass null.
   /// </summary>
   public TitledCustomWindow (IModalDialogGlobalOverlay modalDialogGlobalOverlay)
      :this ()
   {
      // Registration happens once per window, at construction. A null modalDialogGlobalOverlay
      // throws NullReferenceException here, before the Closed handler is attached.
      modalDialogGlobalOverlay.AddOverlayDisplayer(OverlayDisplayer);
      // Removal is tied to Closed, which fires once the window has closed. The handler reads
      // OverlayDisplayer at that moment, so the displayer removed is whichever one the property
      // then holds.
      Closed += delegate
      {
         modalDialogGlobalOverlay.RemoveOverlayDisplayer(OverlayDisplayer);
      };
   }

   #endregion

   #region Protected methods

   /// <summary>
   ///   Set the overlay displayer in the service.</summary>
   /// <param name="service">
   ///   The service.</param>
   protected void SetOverlayDisplayer (object service)
   {
      // Pattern matching filters the argument: null or any object that is not an
      // IOverlayingService falls through with no effect and no error, and a match receives this
      // window's current displayer.
      if (service is IOverlayingService overlayService)
         overlayService.OverlayDisplayer = OverlayDisplayer;
   }

   #endregion

   #region Private data members

   /// <summary>
   /// Holds the displayer behind OverlayDisplayer; it is set in the constructor and replaced only
   /// through the property setter.
   /// </summary>
   private IOverlayDisplayer overlayDisplayer;

   #endregion
}
