/*
 * Holds the layout and column choices of one found-set panel, whose name comes from the type
 * argument T, and stores them in an ISettings store under keys that start with that name. The
 * constructor wires the dock, window and close commands and then loads the stored values. While
 * loading, the InitializingSettings flag makes SaveSettings return at once, so setters fired by
 * the load do not write back half-read state. User actions such as docking, floating, closing,
 * resizing or choosing columns update properties and then call SaveSettings, which rewrites every
 * key. Column changes raise ColumnsChanged so listeners can rebuild their columns.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Analytic.Schools.Wpf
{
    public class FoundSetPanelSettings<T> : ObservableObject
    {
        private const int DefaultWidth = 800;
        private const int DefaultHeight = 500;

        public event EventHandler? ColumnsChanged;

        private ISettings settings = null!;
        private ISettings Settings {
            get => settings;
            set {
                if (Equals(settings, value)) {
                    return;
                }

                settings = value;
                OnPropertyChanged(nameof(Settings));
            }
        }

        public bool _isShown = false;
        public bool IsShown {
            get => _isShown;
            set {
                if (_isShown == value) {
                    return;
                }

                _isShown = value;
                OnPropertyChanged(nameof(IsShown));

                // Showing or hiding is saved straight away. The other layout setters only notify,
                // so their callers must call SaveSettings themselves.
                SaveSettings();
            }
        }

        private bool isWindow = true;
        public bool IsWindow {
            get => isWindow;
            set {
                if (isWindow == value) {
                    return;
                }

                isWindow = value;
                OnPropertyChanged(nameof(IsWindow));
            }
        }

        private Dock dockLocation;
        public Dock DockLocation {
            get => dockLocation;
            set {
                if (dockLocation == value) {
                    return;
                }

                dockLocation = value;
                OnPropertyChanged(nameof(DockLocation));
            }
        }

        private Point location;
        public Point Location {
            get => location;
            set {
                if (Point.Equals(location, value)) {
                    return;
                }

                location = value;
                OnPropertyChanged(nameof(Location));
            }
        }
        private Size size;
        public Size Size {
            get => size;
            set {
                if (Size.Equals(size, value)) {
                    return;
                }

                size = value;
                OnPropertyChanged(nameof(Size));
            }
        }

        private string panelName = "";
        public string PanelName {
            get => panelName;
            set {
                if (string.Equals(panelName, value, StringComparison.Ordinal)) {
                    return;
                }

                panelName = value;
                OnPropertyChanged(nameof(PanelName));
            }
        }

        private ObservableCollection<string> availableColumns = new ObservableCollection<string>();
        public ObservableCollection<string> AvailableColumns {
            get => availableColumns;
            set {
                if (Equals(availableColumns, value)) {
                    return;
                }

                availableColumns = value;
                OnPropertyChanged(nameof(AvailableColumns));
            }
        }

        private ObservableCollection<string> displayedColumns = new ObservableCollection<string>();
        public ObservableCollection<string> DisplayedColumns {
            get => displayedColumns;
            set {
                if (Equals(displayedColumns, value)) {
                    return;
                }
                displayedColumns = value;
                OnPropertyChanged(nameof(DisplayedColumns));
            }
        }

        private bool initializingSettings = false;
        private bool InitializingSettings {
            get => initializingSettings;
            set {
                if (initializingSettings == value) {
                    return;
                }
                initializingSettings = value;
                OnPropertyChanged(nameof(InitializingSettings));
            }
        }

        private RelayCommand<Dock> dockCommand = null!;
        public RelayCommand<Dock> DockCommand {
            get => dockCommand;
            set {
                if (Equals(dockCommand, value)) {
                    return;
                }
                dockCommand = value;
                OnPropertyChanged(nameof(DockCommand));
            }
        }
        /// <summary>
        /// Docking reuses the mode key, which otherwise holds "Window". SaveSettings writes the
        /// dock side into it only when IsWindow is false.
        /// </summary>
        public void OnDock(Dock dock) {
            IsWindow = false;
            DockLocation = dock;
            SaveSettings();
        }

        private RelayCommand windowCommand = null!;
        public RelayCommand WindowCommand {
            get => windowCommand;
            set {
                if (Equals(windowCommand, value)) {
                    return;
                }
                windowCommand = value;
                OnPropertyChanged(nameof(WindowCommand));
            }
        }
        public void OnWindow()  {
            IsWindow = true;
            SaveSettings();
        }

        private RelayCommand closeCommand = null!;
        public RelayCommand CloseCommand {
            get => closeCommand;
            set {
                if (Equals(closeCommand, value)) {
                    return;
                }
                closeCommand = value;
                OnPropertyChanged(nameof(CloseCommand));
            }
        }
        public void OnClose() {
            IsShown = false;
            SaveSettings();
        }


        /// <summary>
        /// PanelName must be set before LoadSettings, because every settings key is built from it.
        /// For a T named Student, for example, the column key is "StudentFoundSetColumns".
        /// </summary>
        public FoundSetPanelSettings(ISettings settings) {
            Settings = settings;

            DockCommand = new RelayCommand<Dock>(OnDock);
            WindowCommand = new RelayCommand(OnWindow);
            CloseCommand = new RelayCommand(OnClose);

            PanelName = typeof(T).Name;
            LoadSettings();
        }

        public void OnSizeChange(Point location, Size size) {
            Location = location;
            Size = size;

            SaveSettings();
        }

        /// <summary>
        /// Resets only window mode and geometry to their defaults. IsShown and the column lists are
        /// left as they are.
        /// </summary>
        public void Clear() {
            IsWindow = true;
            DockLocation = Dock.Left;
            Location = new Point(200, 200);
            Size = new Size(DefaultWidth, DefaultHeight);
            SaveSettings();
        }

        /// <summary>
        /// Replaces the available list and then prunes the displayed columns so they stay a subset
        /// of it. Nothing is saved here.
        /// </summary>
        public void SetAvailableColumns(IEnumerable<string> columns) {
            AvailableColumns.Clear();
            foreach (var column in columns) {
                AvailableColumns.Add(column);
            }
            CleanupDisplayedColumns();
        }
        /// <summary>
        /// Cleanup runs before the save, so the stored list names only available columns.
        /// ColumnsChanged is raised last so listeners see the final list.
        /// </summary>
        public void SetDisplayedColumns(IEnumerable<string> columns) {
            DisplayedColumns.Clear();
            DisplayedColumns.AddRange(columns);
            CleanupDisplayedColumns();
            SaveSettings();

            ColumnsChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Example: with available {A,B,C}, displayed {B,D} becomes {B}, while displayed {D} is
        /// emptied and then refilled as A,B,C in available order. The misses are copied with
        /// ToArray first so that removing them does not change the collection during the Where
        /// enumeration.
        /// </summary>
        private void CleanupDisplayedColumns() {
            var missing = DisplayedColumns.Where(column => !AvailableColumns.Contains(column)).ToArray();

            foreach (var column in missing) {
                DisplayedColumns.Remove(column);
            }

            if (DisplayedColumns.Count == 0) {
                DisplayedColumns.AddRange(AvailableColumns);
            }
        }

        private void LoadSettings() {
            InitializingSettings = true;
            // The mode key holds either "Window" or a Dock name, and "Window" is the default when
            // nothing is stored.
            var dockSetting = Settings.GetValue(PanelName + "FoundSetWindowMode", "Window");
            IsWindow = dockSetting == "Window";

            IsShown = Settings.GetValue(PanelName + "FoundSetWindowShown", "0") == "1";
            // "Window" does not parse as a Dock, so a floating panel gets Left as its dock side,
            // while a stored "Top" restores Top.
            if (Enum.TryParse(dockSetting, out Dock dock)) {
                DockLocation = dock;
            }
            else {
                DockLocation = Dock.Left;
            }

            var columns = Settings.GetValue(PanelName + "FoundSetColumns", "");
            // An empty value means no columns were stored, and the displayed list stays as it is.
            // Loaded names are not checked against AvailableColumns until SetAvailableColumns runs
            // its cleanup.
            if (columns != "") {
                var colsToShow = columns.Split(',');
                DisplayedColumns.Clear();
                DisplayedColumns.AddRange(colsToShow);
            }

            // The fallbacks passed here, 200 for the position and the default size constants,
            // match what Clear sets.
            var x = Settings.GetValue(PanelName + "FoundSetWindowLocationX", "").ToDouble(200);
            var y = Settings.GetValue(PanelName + "FoundSetWindowLocationY", "").ToDouble(200);
            var width = Settings.GetValue(PanelName + "FoundSetWindowSizeWidth", "").ToDouble(DefaultWidth);
            var height = Settings.GetValue(PanelName + "FoundSetWindowSizeHeight", "").ToDouble(DefaultHeight);

            Location = new Point(x, y);
            Size = new Size(width, height);
            InitializingSettings = false;

            // This is raised after the flag is cleared, so a handler that changes columns can save
            // again.
            ColumnsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes all seven keys on every call. The column list is joined with commas, which is the
        /// separator LoadSettings splits on.
        /// </summary>
        private void SaveSettings() {
            if (InitializingSettings) {
                return;
            }

            Settings.SetValue(PanelName + "FoundSetWindowMode", IsWindow ? "Window" : DockLocation.ToString());
            Settings.SetValue(PanelName + "FoundSetWindowShown", IsShown ? "1" : "0");
            Settings.SetValue(PanelName + "FoundSetWindowLocationX", Location.X.ToString());
            Settings.SetValue(PanelName + "FoundSetWindowLocationY", Location.Y.ToString());
            Settings.SetValue(PanelName + "FoundSetWindowSizeWidth", Size.Width.ToString());
            Settings.SetValue(PanelName + "FoundSetWindowSizeHeight", Size.Height.ToString());

            Settings.SetValue(PanelName + "FoundSetColumns", string.Join(",", DisplayedColumns));
        }
    }
}
