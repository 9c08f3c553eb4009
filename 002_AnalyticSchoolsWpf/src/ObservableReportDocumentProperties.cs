/*
 * Holds an ID, title, lock and public flags, an optional timestamp, a user ID and a selection flag
 * as bindable properties with no other logic. Each setter raises PropertyChanged only when the
 * value actually changes.
 */
using System;

using CommunityToolkit.Mvvm.ComponentModel;

namespace Analytic.Schools.Wpf
{
    internal class ObservableReportDocumentProperties : ObservableObject
    {
        public int ID
        {
            get => _id;
            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged(nameof(ID));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public bool IsLocked
        {
            get => _isLocked;
            set
            {
                if (_isLocked == value)
                {
                    return;
                }

                _isLocked = value;
                OnPropertyChanged(nameof(IsLocked));
            }
        }

        public bool IsPublic
        {
            get => _isPublic;
            set
            {
                if (_isPublic == value)
                {
                    return;
                }

                _isPublic = value;
                OnPropertyChanged(nameof(IsPublic));
            }
        }

        /// <summary>
        /// Nullable, with lifted == for equality. Null to null raises nothing, while null to a
        /// date, or a date to null, counts as a change.
        /// </summary>
        public DateTime? Timestamp
        {
            get => _timestamp;
            set
            {
                if (_timestamp == value)
                {
                    return;
                }

                _timestamp = value;
                OnPropertyChanged(nameof(Timestamp));
            }
        }

        public string UserID
        {
            get => _userId;
            set
            {
                if (string.Equals(_userId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _userId = value;
                OnPropertyChanged(nameof(UserID));
            }
        }

        /// <summary>
        /// A real change raises PropertyChanged and then SelectedChanged, in that order. Setting
        /// the same value raises neither.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));

                SelectedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised only from the IsSelected setter, with this object as sender and EventArgs.Empty.
        /// </summary>
        public event EventHandler SelectedChanged;

        private int _id;
        private string _title = "";
        private bool _isLocked;
        private bool _isPublic;
        private DateTime? _timestamp;
        private string _userId = "";
        private bool _isSelected;

        public ObservableReportDocumentProperties()
        {
        }
    }
}
