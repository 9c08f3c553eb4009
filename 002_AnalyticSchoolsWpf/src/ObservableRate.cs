/*
 * Wraps the engine's RateItem and RateSet as bindable view models. Each one reads values in with
 * CopyFromSource and writes them back with CopyToSource, and it encodes or decodes messages
 * through a temporary engine object. ObservableRateSet holds an ordered list of ObservableRateItem
 * rows plus a current selection, and its add, delete and move commands edit that list in place.
 * The set's own PropertyChanged handler keeps DateListString in step with Date and refreshes
 * whether the move commands are enabled when the selection changes. Each property setter returns
 * early when the new value equals the old one, so notifications fire only on real changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Analytic.Engine;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf
{
    /// <summary>
    /// One editable rate row. Its text is kept as typed and is passed through
    /// MakeStandardEntryCharsOnly only when it is written back to a RateItem.
    /// </summary>
    public class ObservableRateItem : ObservableObject, IMsgEncodable
    {
        public string RateID
        {
            get => _rateID;
            set
            {
                // The comparison is ordinal, so a change in letter case alone still counts as a
                // change and raises the notification.
                if (string.Equals(_rateID, value, StringComparison.Ordinal))
                {
                    return;
                }

                _rateID = value;
                OnPropertyChanged(nameof(RateID));
            }
        }

        public string RateValue
        {
            get => _value;
            set
            {
                if (string.Equals(_value, value, StringComparison.Ordinal))
                {
                    return;
                }

                _value = value;
                OnPropertyChanged(nameof(RateValue));
            }
        }

        private string _rateID = "";
        private string _value = "";

        public ObservableRateItem()
        {
        }

        public ObservableRateItem(RateItem o)
        {
            CopyFromSource(o);
        }

        /// <summary>
        /// Assigns through the property setters, so bound views are notified for each value that
        /// differs.
        /// </summary>
        public void CopyFromSource(RateItem o)
        {
            RateID = o.RateID;
            RateValue = o.RateValue;
        }

        /// <summary>
        /// Fills the given RateItem and returns that same instance, which lets callers pass new
        /// RateItem() inline. Both values go through MakeStandardEntryCharsOnly, so a round trip
        /// may not return the text exactly as typed.
        /// </summary>
        public RateItem CopyToSource(RateItem o)
        {
            o.RateID = RateID.MakeStandardEntryCharsOnly();
            o.RateValue = RateValue.MakeStandardEntryCharsOnly();

            return o;
        }

        public MsgData MsgEncode()
        {
            // Encodes through a temporary RateItem, so the message holds the values after
            // MakeStandardEntryCharsOnly has been applied.
            return CopyToSource(new RateItem()).MsgEncode();
        }

        public void MsgDecode(MsgData data)
        {
            // Decodes into a fresh RateItem first, then copies its values in through the notifying
            // setters.
            var o = new RateItem();
            o.MsgDecode(data);

            CopyFromSource(o);
        }
    }

    /// <summary>
    /// Holds a start date, a formula ID kept as text, two object strings and an ordered list of
    /// rate rows that the commands below edit and reorder.
    /// </summary>
    public class ObservableRateSet : ObservableObject, IMsgEncodable
    {
        public DateTime? Date
        {
            get => _date;
            set
            {
                if (_date == value)
                {
                    return;
                }

                _date = value;
                OnPropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// The label for the set in a list. OnPropertyChange recomputes it from ToString whenever
        /// Date raises a change.
        /// </summary>
        public string DateListString
        {
            get => _dateListString;
            set
            {
                if (string.Equals(_dateListString, value, StringComparison.Ordinal))
                {
                    return;
                }

                _dateListString = value;
                OnPropertyChanged(nameof(DateListString));
            }
        }

        /// <summary>
        /// CopyFromSource shows a source value of 0 as an empty string, and CopyToSource converts
        /// the text back to a number with ToInt.
        /// </summary>
        public string FormulaID
        {
            get => _formulaID;
            set
            {
                if (string.Equals(_formulaID, value, StringComparison.Ordinal))
                {
                    return;
                }

                _formulaID = value;
                OnPropertyChanged(nameof(FormulaID));
            }
        }

        public string ExpenseObject
        {
            get => _expenseObject;
            set
            {
                if (string.Equals(_expenseObject, value, StringComparison.Ordinal))
                {
                    return;
                }

                _expenseObject = value;
                OnPropertyChanged(nameof(ExpenseObject));
            }
        }

        public string LiabilityObject
        {
            get => _liabilityObject;
            set
            {
                if (string.Equals(_liabilityObject, value, StringComparison.Ordinal))
                {
                    return;
                }

                _liabilityObject = value;
                OnPropertyChanged(nameof(LiabilityObject));
            }
        }

        public ObservableCollection<ObservableRateItem> RateItems
        {
            get => _rates;
            set
            {
                if (ReferenceEquals(_rates, value))
                {
                    return;
                }

                _rates = value;
                OnPropertyChanged(nameof(RateItems));
            }
        }

        /// <summary>
        /// Compared by reference. A change raises PropertyChanged, which OnPropertyChange turns
        /// into a CanExecute refresh of both move commands.
        /// </summary>
        public ObservableRateItem SelectedRateItem
        {
            get => _selectedRateItem;
            set
            {
                if (ReferenceEquals(_selectedRateItem, value))
                {
                    return;
                }

                _selectedRateItem = value;
                OnPropertyChanged(nameof(SelectedRateItem));
            }
        }

        public RelayCommand AddCommand
        {
            get => _addCommand;
            set
            {
                if (ReferenceEquals(_addCommand, value))
                {
                    return;
                }

                _addCommand = value;
                OnPropertyChanged(nameof(AddCommand));
            }
        }

        /// <summary>
        /// Appends a placeholder row and selects it. Adding a row changes which row is last, so
        /// both move commands are re-evaluated.
        /// </summary>
        private void OnAdd()
        {
            RateItems.Add(new ObservableRateItem(new RateItem { RateID = "[New Entry]", RateValue = "[New Value]" }));
            SelectedRateItem = RateItems.Last();

            MoveUpCommand.NotifyCanExecuteChanged();
            MoveDownCommand.NotifyCanExecuteChanged();
        }

        public RelayCommand DeleteCommand
        {
            get => _deleteCommand;
            set
            {
                if (ReferenceEquals(_deleteCommand, value))
                {
                    return;
                }

                _deleteCommand = value;
                OnPropertyChanged(nameof(DeleteCommand));
            }
        }

        /// <summary>
        /// Does nothing when no row is selected. Removing a row can change which rows are first and
        /// last, so both move commands are re-evaluated.
        /// </summary>
        private void OnDelete()
        {
            if (SelectedRateItem == null)
            {
                return;
            }

            RateItems.Remove(SelectedRateItem);

            MoveUpCommand.NotifyCanExecuteChanged();
            MoveDownCommand.NotifyCanExecuteChanged();
        }

        public RelayCommand MoveUpCommand
        {
            get => _moveUpCommand;
            set
            {
                if (ReferenceEquals(_moveUpCommand, value))
                {
                    return;
                }

                _moveUpCommand = value;
                OnPropertyChanged(nameof(MoveUpCommand));
            }
        }

        /// <summary>
        /// Moves the selected row up one place by removing it and reinserting it one slot earlier.
        /// With [A, B, C] and B at index 1, removal gives [A, C] and Insert(0, B) gives [B, A, C].
        /// A row already at index 0 stays where it is.
        /// </summary>
        private void OnMoveUp()
        {
            if (SelectedRateItem == null)
            {
                return;
            }

            var r = SelectedRateItem;
            var i = RateItems.IndexOf(r);

            if (i == 0)
            {
                return;
            }

            RateItems.Remove(r);
            RateItems.Insert(i - 1, r);

            // Reassigns the same row so the selection comes back if a bound view cleared it during
            // removal. If it was not cleared, the setter returns early, which is why both commands
            // are refreshed explicitly below.
            SelectedRateItem = r;

            MoveUpCommand.NotifyCanExecuteChanged();
            MoveDownCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Enables MoveUpCommand only when a row is selected and it is not the first row.
        /// </summary>
        private bool CanMoveUp()
        {
            if (SelectedRateItem == null)
            {
                return false;
            }

            var r = SelectedRateItem;
            return RateItems.IndexOf(r) != 0;
        }

        public RelayCommand MoveDownCommand
        {
            get => _moveDownCommand;
            set
            {
                if (ReferenceEquals(_moveDownCommand, value))
                {
                    return;
                }

                _moveDownCommand = value;
                OnPropertyChanged(nameof(MoveDownCommand));
            }
        }

        /// <summary>
        /// Moves the selected row down one place. With [A, B, C] and B at index 1, removal gives
        /// [A, C] and Insert(2, B) gives [A, C, B]. Index i + 1 never exceeds the shortened count,
        /// because the last row returns early.
        /// </summary>
        private void OnMoveDown()
        {
            if (SelectedRateItem == null)
            {
                return;
            }

            var r = SelectedRateItem;
            var i = RateItems.IndexOf(r);

            if (i == RateItems.Count - 1)
            {
                return;
            }

            RateItems.Remove(r);
            RateItems.Insert(i + 1, r);

            SelectedRateItem = r;

            MoveUpCommand.NotifyCanExecuteChanged();
            MoveDownCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Enables MoveDownCommand only when a row is selected and it is not the last row.
        /// </summary>
        private bool CanMoveDown()
        {
            if (SelectedRateItem == null)
            {
                return false;
            }

            var r = SelectedRateItem;
            return RateItems.IndexOf(r) != (RateItems.Count - 1);
        }

        private DateTime? _date;
        private string _dateListString = "";
        private string _formulaID = "";
        private string _expenseObject = "";
        private string _liabilityObject = "";
        private ObservableRateItem _selectedRateItem;
        private ObservableCollection<ObservableRateItem> _rates = new ObservableCollection<ObservableRateItem>();
        private RelayCommand _addCommand;
        private RelayCommand _deleteCommand;
        private RelayCommand _moveUpCommand;
        private RelayCommand _moveDownCommand;

        /// <summary>
        /// The move commands use CanMoveUp and CanMoveDown as their CanExecute checks, while the
        /// add and delete commands have no check and are always enabled.
        /// </summary>
        public ObservableRateSet() : base()
        {
            AddCommand = new RelayCommand(OnAdd);
            DeleteCommand = new RelayCommand(OnDelete);
            MoveUpCommand = new RelayCommand(OnMoveUp, CanMoveUp);
            MoveDownCommand = new RelayCommand(OnMoveDown, CanMoveDown);

            // Subscribes to its own notifications so that derived state follows Date and
            // SelectedRateItem.
            PropertyChanged += OnPropertyChange;
        }

        public ObservableRateSet(RateSet o) : this()
        {
            CopyFromSource(o);
        }

        private void OnPropertyChange(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Date):
                    DateListString = ToString();
                    break;

                case nameof(SelectedRateItem):
                    MoveUpCommand.NotifyCanExecuteChanged();
                    MoveDownCommand.NotifyCanExecuteChanged();
                    break;
            }
        }

        /// <summary>
        /// Builds the list label. No date gives "[New Entry]", a date for which IsDefault is true
        /// gives "(Initial)", and any other date gives its short date string in the current
        /// culture.
        /// </summary>
        public override string ToString()
        {
            if (!Date.HasValue)
            {
                return "[New Entry]";
            }

            if (Date.Value.IsDefault())
            {
                return "(Initial)";
            }

            return Date.Value.ToShortDateString();
        }

        public void CopyFromSource(RateSet o)
        {
            Date = o.StartDate;
            // Set explicitly because the Date setter raises nothing when the incoming date equals
            // the current one, and in that case OnPropertyChange would not refresh this text.
            DateListString = ToString();
            FormulaID = o.FormulaID == 0 ? "" : o.FormulaID.ToString();
            ExpenseObject = o.ExpenseObject;
            LiabilityObject = o.LiabilityObject;

            // Discards the existing rows and rebuilds them from the source rates, in source order,
            // as new ObservableRateItem objects.
            RateItems.Clear();
            RateItems.AddRange(o.Rates.Select(x => new ObservableRateItem(x)));

            // Refreshed here because the list contents change even though SelectedRateItem may
            // not.
            MoveUpCommand.NotifyCanExecuteChanged();
            MoveDownCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Fills the given RateSet and returns it. A missing Date is written as
        /// StandardValues.DefaultDate, and the rate list is replaced with new RateItem copies in
        /// display order. DateListString and the selection are not written.
        /// </summary>
        public RateSet CopyToSource(RateSet o)
        {
            o.StartDate = Date.HasValue ? Date.GetValueOrDefault() : StandardValues.DefaultDate;
            o.FormulaID = FormulaID.ToInt();
            o.ExpenseObject = ExpenseObject;
            o.LiabilityObject = LiabilityObject;

            o.Rates.Clear();
            o.Rates.AddRange(RateItems.Select(x => x.CopyToSource(new RateItem())));

            return o;
        }

        public MsgData MsgEncode()
        {
            // MsgEncode and MsgDecode both go through a temporary RateSet, so they carry exactly
            // what CopyToSource and CopyFromSource carry.
            var o = new RateSet();
            CopyToSource(o);

            return o.MsgEncode();
        }

        public void MsgDecode(MsgData data)
        {
            var o = new RateSet();
            o.MsgDecode(data);

            CopyFromSource(o);
        }
    }
}
