/*
 * Keeps an in-memory list of server records and drives a view/add/edit state machine over it for a
 * WPF editor screen. Subclasses supply the server load, save and delete calls. Reload turns the
 * loaded records into observable items, sorts them by name, restores the selection and reapplies
 * the inactive filter. Add, Edit, Cancel, Submit and Delete are relay commands that check a
 * permission flag and change EditorMode through SwitchMode. EnableControls then recomputes every
 * Is...Allowed flag from the mode, the list-management settings and HasEditPermission. Server work
 * runs through RunTransaction, which raises IsTransactionProcessing and turns exceptions into
 * error message boxes, while IsEditing feeds the close-warning checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Analytic.Schools.Wpf
{
    public abstract partial class TableEditorViewModel<TObservable, TSource>:
        ObservableObject,
        ICloseWarningTarget
        where TObservable : ObservableTableItem<TSource>, new()
        where TSource : IMsgEncodable, new()
    {
        /// <summary>
        /// Message box, confirmation and overlay services; the first two come from the constructor,
        /// the overlay displayer is only assigned through its property.
        /// </summary>
        private IMessageBoxService _messageBoxService;
        private IConfirmationService _confirmationService;
        private IOverlayDisplayer _overlayDisplayer;
        /// <summary>
        /// When true, EnableControls turns off Add, Rename and Delete but not Edit; a change takes
        /// effect at the next EnableControls call.
        /// </summary>
        private bool _disableListEditing;
        private string _itemDescription;
        private bool _showInactiveFilter;
        /// <summary>
        /// Starts true, so inactive items are hidden as soon as ShowInactiveFilter is on and a
        /// Filter exists.
        /// </summary>
        private bool _isFilterActive = true;
        private bool _isSaving;
        private Predicate<object>? _filter;
        private bool _isTransactionProcessing;
        /// <summary>
        /// Current editor state; EnableControls, Cancel and Submit read it to decide what is
        /// allowed and what to undo.
        /// </summary>
        private TableEditorMode _editorMode;
        /// <summary>
        /// Starts true; turning it off removes Add, Rename, Delete and name editing but leaves
        /// Edit.
        /// </summary>
        private bool _isListManagementEnabled = true;
        private bool _isAddAllowed;
        private bool _isRenameAllowed;
        private bool _isEditAllowed;
        private bool _isSubmitAllowed;
        private bool _isDeleteAllowed;
        private bool _isCancelAllowed;
        private bool _isListSelectionAllowed;
        private bool _isItemNameEditable;
        private bool _isEditing;
        /// <summary>
        /// Starts empty; Reload clears and refills this same instance rather than replacing it.
        /// </summary>
        private ObservableCollection<TObservable> _items = [];
        private System.ComponentModel.ICollectionView? _filteredItems;
        private TObservable? _selectedItem;
        /// <summary>
        /// The selection at the moment Add ran, restored by Cancel when the unsaved new item is
        /// thrown away.
        /// </summary>
        private TObservable? _selectedItemBeforeAdding;

        /// <summary>
        /// ItemSaving fires after validation passes and before the save; ItemSaved and ItemDeleted
        /// fire after the following reload; Recomputed fires only after a confirmed recompute.
        /// </summary>
        public event EventHandler? ItemSaving;
        public event EventHandler? ItemSaved;
        public event EventHandler? ItemDeleted;
        public event EventHandler? Recomputed;

        public TableEditorViewModel(
            string itemDescription,
            IMessageBoxService messageBoxService,
            IConfirmationService confirmationService)
        {
            // Assigned through the properties, so each raises PropertyChanged, and ItemDescription
            // also announces CloseWarningTargetName.
            this.ItemDescription = itemDescription;
            this.MessageBoxService = messageBoxService;
            this.ConfirmationService = confirmationService;

            // Set up property change handler because shadow "set filter"
            // Approach was leaking memory.

            this.PropertyChanged += OnPropertyChange;
        }

        /// <summary>
        /// Only IsFilterActive changes reapply the filter here; other properties pass through
        /// untouched.
        /// </summary>
        private void OnPropertyChange(
            object? sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsFilterActive))
            {
                SetFilter();
            }
        }

        // This is a shadow of the ShowInactive/IsFilterActive
        // filtering, necessitated by the fact that setting
        // the filter inside FilteredItems setter leaked memory
        // on every recompute.

        private void SetFilter()
        {
            // Does nothing before Reload first creates the view. Example: ShowInactiveFilter true
            // and IsFilterActive true installs Filter; if either is false the view shows every
            // item.
            if (this.FilteredItems != null)
            {
                if (this.ShowInactiveFilter && this.IsFilterActive)
                {
                    this.FilteredItems.Filter = this.Filter;
                }
                else
                {
                    this.FilteredItems.Filter = null;
                }
            }
        }

        //
        // Abstract methods
        // Since methods so far are data only concerns, when we separate
        // data from view (since this class is View type) these can be abstracted
        // to another class if desired.
        //

        protected abstract Task<IEnumerable<TSource>> LoadItemsFromServer();

        /// <summary>
        /// Receives a fresh TSource copied from the selected item, plus its OriginalName, or an
        /// empty string when that is null.
        /// </summary>
        protected abstract Task SaveItemsToServer(
            TSource item, string originalName);

        /// <summary>
        /// Called with the selected item's existing Source, not a fresh copy; DeleteItem rejects a
        /// null Source first.
        /// </summary>
        protected abstract Task DeleteItemOnServer(TSource item);

        //
        // Properties
        //

        public IMessageBoxService MessageBoxService
        {
            get => _messageBoxService;
            set =>
                this.SetProperty(
                    ref _messageBoxService, 
                    value, 
                    nameof(this.MessageBoxService));
        }

        public IConfirmationService ConfirmationService
        {
            get => _confirmationService;
            set =>
                this.SetProperty(
                    ref _confirmationService,
                    value,
                    nameof(this.ConfirmationService));
        }

        public IOverlayDisplayer OverlayDisplayer
        {
            get => _overlayDisplayer;
            set =>
                this.SetProperty(
                    ref _overlayDisplayer,
                    value,
                    nameof(this.OverlayDisplayer));
        }

        /// <summary>
        /// This is like ListManagementEnabled but can be set on the fly.
        /// </summary>

        protected bool DisableListEditing
        {
            get => _disableListEditing;
            set =>
                this.SetProperty(
                    ref _disableListEditing,
                    value,
                    nameof(this.DisableListEditing));
        }

        public string ItemDescription
        {
            get => _itemDescription;
            set
            {
                // Equal values return early, so neither notification fires.
                if (String.Equals(_itemDescription, value))
                {
                    return;
                }

                _itemDescription = value;

                // CloseWarningTargetName is built from ItemDescription, so it is announced as
                // changed too.
                this.OnPropertyChanged(
                    nameof(this.CloseWarningTargetName));

                this.OnPropertyChanged(
                    nameof(this.ItemDescription));
            }
        }

        /// <summary>
        /// Changing this alone doesn't reapply the filter; only an IsFilterActive change or a
        /// Reload does.
        /// </summary>
        public bool ShowInactiveFilter
        {
            get => _showInactiveFilter;
            set =>
                this.SetProperty(
                    ref _showInactiveFilter,
                    value,
                    nameof(this.ShowInactiveFilter));
        }

        public bool IsFilterActive
        {
            get => _isFilterActive;
            set =>
                this.SetProperty(
                    ref _isFilterActive,
                    value,
                    nameof(this.IsFilterActive));
        }

        protected bool IsSaving
        {
            get => _isSaving;
            set =>
                this.SetProperty(
                    ref _isSaving,
                    value,
                    nameof(this.IsSaving));
        }

        /// <summary>
        /// Predicate put on FilteredItems only while ShowInactiveFilter and IsFilterActive are both
        /// true; Reload also uses it, whatever those flags, to pick a default selection.
        /// </summary>
        protected Predicate<object>? Filter
        {
            get => _filter;
            set =>
                this.SetProperty(
                    ref _filter,
                    value,
                    nameof(this.Filter));
        }

        /// <summary>
        /// Set by RunTransaction for the duration of its action when signalProcessingFlag is true.
        /// </summary>
        public bool IsTransactionProcessing
        {
            get => _isTransactionProcessing;
            set =>
                this.SetProperty(
                    ref _isTransactionProcessing,
                    value,
                    nameof(this.IsTransactionProcessing));
        }

        public TableEditorMode EditorMode
        {
            get => _editorMode;
            set =>
                this.SetProperty(
                    ref _editorMode,
                    value,
                    nameof(this.EditorMode));
        }

        public bool IsListManagementEnabled
        {
            get => _isListManagementEnabled;
            set =>
                this.SetProperty(
                    ref _isListManagementEnabled,
                    value,
                    nameof(this.IsListManagementEnabled));
        }

        public bool IsAddAllowed
        {
            get => _isAddAllowed;
            set =>
                this.SetProperty(
                    ref _isAddAllowed, 
                    value,
                    nameof(this.IsAddAllowed));
        }

        public bool IsRenameAllowed
        {
            get => _isRenameAllowed;
            set =>
                this.SetProperty(
                    ref _isRenameAllowed,
                    value,
                    nameof(this.IsRenameAllowed));
        }

        public bool IsEditAllowed
        {
            get => _isEditAllowed;
            set =>
                this.SetProperty(
                    ref _isEditAllowed,
                    value,
                    nameof(this.IsEditAllowed));
        }

        public bool IsSubmitAllowed
        {
            get => _isSubmitAllowed;
            set =>
                this.SetProperty(
                    ref _isSubmitAllowed,
                    value,
                    nameof(this.IsSubmitAllowed));
        }

        public bool IsDeleteAllowed
        {
            get => _isDeleteAllowed;
            set =>
                this.SetProperty(
                    ref _isDeleteAllowed,
                    value,
                    nameof(this.IsDeleteAllowed));
        }

        public bool IsCancelAllowed
        {
            get => _isCancelAllowed;
            set =>
                this.SetProperty(
                    ref _isCancelAllowed,
                    value,
                    nameof(this.IsCancelAllowed));
        }

        public bool IsListSelectionAllowed
        {
            get => _isListSelectionAllowed;
            set =>
                this.SetProperty(
                    ref _isListSelectionAllowed,
                    value,
                    nameof(this.IsListSelectionAllowed));
        }

        public bool IsItemNameEditable
        {
            get => _isItemNameEditable;
            set =>
                this.SetProperty(
                    ref _isItemNameEditable,
                    value,
                    nameof(this.IsItemNameEditable));
        }

        /// <summary>
        /// True only in Add or Edit mode with edit permission; ShouldWarnClose and
        /// ShouldCancelClose key off it.
        /// </summary>
        public bool IsEditing
        {
            get => _isEditing;
            set =>
                this.SetProperty(
                    ref _isEditing,
                    value,
                    nameof(this.IsEditing));
        }

        public ObservableCollection<TObservable> Items
        {
            get => _items; 
            set
            {
                this.SetProperty(ref _items, value, nameof(this.Items));
            }
        }

        /// <summary>
        /// This allows setting a filter on the displayed collection.
        /// </summary>

        public System.ComponentModel.ICollectionView? FilteredItems
        {
            // Assigned by Reload from the default collection view of Items; null until a reload
            // reaches that step.
            get => _filteredItems;
            set
            {
                this.SetProperty(ref _filteredItems, value, nameof(this.FilteredItems));
            }
        }

        public TObservable? SelectedItem
        {
            get => _selectedItem;
            set
            {
                this.SetProperty(
                    ref _selectedItem,
                    value,
                    nameof(this.SelectedItem));
            }
        }

        private TObservable? SelectedItemBeforeAdding
        {
            get => _selectedItemBeforeAdding;
            set
            {
                this.SetProperty(
                    ref _selectedItemBeforeAdding,
                    value,
                    nameof(this.SelectedItemBeforeAdding));
            }
        }

        //
        // Commands
        //

        [RelayCommand]
        private async Task Initialize()
        {
            // Controls are enabled from the starting mode before any await, then the subclass hook
            // runs, then the first load, which ends by switching to View mode.
            this.EnableControls();
            await this.OnInitialization();
            await this.Reload();
        }

        /// <summary>
        /// Only the mode changes here; the item is edited in place, and Cancel relies on
        /// RevertChanges to undo it.
        /// </summary>
        [RelayCommand]
        private void Edit()
        {
            if (!IsEditAllowed)
            {
                return;
            }

            if (this.SelectedItem == null)
            {
                return;
            }

            this.SwitchMode(TableEditorMode.Edit);
        }

        /// <summary>
        /// Remembers the current selection, appends a placeholder item to Items and selects it in
        /// Add mode. Validation starts off so the placeholder name isn't flagged yet; ExistingItems
        /// gives the duplicate-name check the full list. Example: ItemDescription "School" gives
        /// the name "[New School Name]".
        /// </summary>
        [RelayCommand]
        private void Add()
        {
            if (!IsAddAllowed)
            {
                return;
            }

            this.SelectedItemBeforeAdding = this.SelectedItem;

            TObservable newItem = new()
            {
                IsValidating = false,
                ExistingItems = this.Items,
                Name = "[New " + this.ItemDescription + " Name]",
            };

            this.Items.Add(newItem);
            // Hooks the error-message handler before the subclass's OnNewItem hook sees the item.
            this.OnObservableItemCreated(newItem);
            this.OnNewItem(newItem);

            this.SelectedItem = newItem;

            this.SwitchMode(TableEditorMode.Add);
        }

        /// <summary>
        /// Asks first, and any confirmation result other than true stops. Delete and reload share
        /// one transaction; Reload catches and reports its own errors, so ItemDeleted still fires
        /// after a failed reload, but not after a failed delete.
        /// </summary>
        [RelayCommand]
        private async Task Delete()
        {
            if (!IsDeleteAllowed)
            {
                return;
            }

            if (this.SelectedItem == null)
            {
                return;
            }

            // Confirm delete
            if (await this.ConfirmationService.Run(
                "Confirm Delete",
                $"Are you sure you want to delete the " +
                $"{this.ItemDescription.ToLower()} \"{this.SelectedItem.Name}\"?") != true)
            {
                return;
            }

            await RunTransaction(async () =>
            {
                await this.DeleteItem();
                await this.Reload();

                this.ItemDeleted?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Undoes the current add or edit and returns to View mode; in View mode it only re-runs
        /// SwitchMode.
        /// </summary>
        [RelayCommand]
        private void Cancel()
        {
            if (!IsCancelAllowed)
            {
                return;
            }

            if (this.SelectedItem == null)
            {
                return;
            }

            // Check for new item because this is the only 
            // case where the the item is not live in the server,
            // meaning we need to remove it from the Items
            // list before returning to View mode and assigning
            // the original SelectedItem.

            if (this.EditorMode == TableEditorMode.Add)
            {
                this.Items.Remove(this.SelectedItem);
                // May be null when nothing was selected before Add ran.
                this.SelectedItem = this.SelectedItemBeforeAdding;
            }

            // Roll back changes made

            else if (this.EditorMode == TableEditorMode.Edit)
            {
                this.SelectedItem.RevertChanges();
            }

            this.SwitchMode(TableEditorMode.View);
        }

        /// <summary>
        /// Validates, saves and reloads the selected item, then returns to View mode.
        /// </summary>
        [RelayCommand]
        private async Task Submit()
        {
            if (!IsSubmitAllowed)
            {
                return;
            }

            if (this.SelectedItem == null)
            {
                return;
            }

            // Validation is switched on before IsValid is read, so an invalid item stays in its
            // mode with its errors shown.
            this.SelectedItem.IsValidating = true;

            if (this.SelectedItem.IsValid == false)
            {
                return;
            }

            this.ItemSaving?.Invoke(this, EventArgs.Empty);

            // For add and edit, save to server
            // and update called.

            if (this.EditorMode is TableEditorMode.Add or TableEditorMode.Edit)
            {
                this.IsSaving = true;

                // On failure the error has already been shown and the method returns early,
                // leaving the editor in Add or Edit mode so the user can correct and resubmit.
                if (!await RunTransaction(async () =>
                {
                    await this.SaveItems();
                    await this.Reload();

                    this.ItemSaved?.Invoke(this, EventArgs.Empty);
                }))
                {
                    this.IsSaving = false;
                    return;
                }

                this.IsSaving = false;
            }

            this.SwitchMode(TableEditorMode.View);
        }

        //
        // Methods
        //

        protected void SwitchMode(TableEditorMode mode)
        {
            // Pairs the mode change with EnableControls so the Is...Allowed flags match the new
            // mode.
            this.EditorMode = mode;
            this.EnableControls();
        }

        /// <summary>
        /// Override this method when view model
        /// requires a more complex permission system.
        /// </summary>
        protected virtual bool HasEditPermission()
        {
            // With this default, a subclass that doesn't override gets no Add, Rename, Edit or
            // Delete, and IsEditing is never true.
            return false;
        }

        protected void EnableControls()
        {
            // Worked case: View mode, permission granted, list management on and
            // DisableListEditing false turns on Add, Rename, Edit, Delete and list selection,
            // while Submit, Cancel, name editing and IsEditing are off. Switching to Edit flips
            // each of those.
            bool hasEditPermission = this.HasEditPermission();

            this.IsAddAllowed = 
                this.IsListManagementEnabled
                && this.EditorMode == TableEditorMode.View
                && hasEditPermission
                && this.DisableListEditing == false;

            this.IsRenameAllowed = 
                this.IsListManagementEnabled
                && this.EditorMode == TableEditorMode.View
                && hasEditPermission
                && this.DisableListEditing == false;

            // Edit ignores IsListManagementEnabled and DisableListEditing, so existing items stay
            // editable when list changes are locked.
            this.IsEditAllowed = 
                this.EditorMode == TableEditorMode.View 
                && hasEditPermission;

            // Submit and Cancel depend only on the mode, not on permission.
            this.IsSubmitAllowed = this.EditorMode is TableEditorMode.Add or
                TableEditorMode.Edit;

            this.IsDeleteAllowed = 
                this.IsListManagementEnabled 
                && this.EditorMode == TableEditorMode.View 
                && hasEditPermission
                && this.DisableListEditing == false;

            this.IsCancelAllowed = this.EditorMode is TableEditorMode.Add or
                TableEditorMode.Edit;

            this.IsListSelectionAllowed = 
                this.EditorMode == TableEditorMode.View;

            this.IsItemNameEditable = 
                this.IsListManagementEnabled
                && this.EditorMode is TableEditorMode.Add or TableEditorMode.Edit
                && hasEditPermission;

            if (this.EditorMode is TableEditorMode.Add or TableEditorMode.Edit)
            {
                this.IsEditing = hasEditPermission;
            }
            else
            {
                this.IsEditing = false;
            }
        }

        /// <summary>
        /// Runs action and reports whether it finished without throwing. Every exception is caught:
        /// with messageOnError a ServerException shows its own message and caption, any other shows
        /// its message under "Error", and the caller gets false. The processing flag is cleared in
        /// finally, so it drops after a failure too.
        /// </summary>
        protected async Task<bool> RunTransaction(
            Func<Task> action,
            bool signalProcessingFlag = true,
            bool messageOnError = true)
        {
            try
            {
                if (signalProcessingFlag)
                {
                    this.IsTransactionProcessing = true;
                };

                await action.Invoke();

                return true;
            }
            catch (Exception x)
            {
                if (messageOnError)
                {
                    if (x is ServerException se)
                    {
                        await this.MessageBoxService.ShowMessage(
                            se.Message, se.Caption, MessageBoxImage.Error);
                    }
                    else
                    {
                        await this.MessageBoxService.ShowMessage(
                            x.Message, "Error", MessageBoxImage.Error);
                    }
                }

                return false;
            }
            finally
            {
                if (signalProcessingFlag)
                {
                    this.IsTransactionProcessing = false;
                }
            }
        }

        /// <summary>
        /// This is provided for view models that have work to do
        /// before the usual initialization logic.
        /// </summary>
        protected virtual Task OnInitialization()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reloads inside its own transaction, so errors are shown and swallowed here and callers
        /// can't tell a failed reload from a good one.
        /// </summary>
        protected async Task Reload()
        {
            await this.RunTransaction(async () =>
            {
                // The name is taken before Items is cleared, since the selection is matched by
                // name afterwards, not by object.
                string? selectedItemName = this.SelectedItem?.Name;

                var itemEnumerable = await this.LoadItems();

                this.Items.Clear();
                this.Items.AddRange(itemEnumerable.OrderBy(x => x.Name));

                // Inform subclass
                this.OnItemsLoaded();

                // This is essential for the duplicate name check
                // to work with modified rules about excluding original items.

                foreach (var item in this.Items)
                {
                    // Validation is switched on for every loaded item, unlike a new item from Add,
                    // which starts with it off.
                    item.ExistingItems = this.Items;
                    item.IsValidating = true;
                }

                // This is essential for the spin animation to work on
                // all items when selected.

                var selectedItem = this.Items.FirstOrDefault(x => x.Name == selectedItemName); 

                // Only IsSelected is set; SelectedItem itself is not reassigned to the reloaded
                // object here.
                if (selectedItem != null)
                {
                    selectedItem.IsSelected = true;
                }

                this.FilteredItems =
                    System.Windows.Data.CollectionViewSource.GetDefaultView(
                        this.Items);

                // This is a shadow of the ShowInactive/IsFilterActive
                // filtering, necessitated by the fact that setting
                // the filter inside FilteredItems setter leaked memory
                // on every recompute.

                this.SetFilter();

                // Reselect item to force UI charts to 
                // reset their colors

                if (this.SelectedItem == null)
                {
                    // When nothing is selected, the first item in name order that Filter accepts
                    // becomes selected; with no Filter that is simply the first item, and an empty
                    // list leaves it null.
                    this.SelectedItem = this.Items.FirstOrDefault(x =>
                        this.Filter == null || this.Filter(x));
                }

                // Every successful reload ends in View mode, so a save or delete also leaves Add
                // or Edit through here.
                this.SwitchMode(TableEditorMode.View);
            });
        }

        /// <summary>
        /// Called after Items is refilled and sorted but before ExistingItems and validation are
        /// set on each item.
        /// </summary>
        protected virtual void OnItemsLoaded()
        {
        }

        /// <summary>
        /// Called from Add after the item is in Items and hooked, before it becomes SelectedItem
        /// and the mode changes.
        /// </summary>
        protected virtual void OnNewItem(TObservable item)
        {
        }

        /// <summary>
        /// Without the base call, ErrorMessage events from the item are not shown to the user.
        /// </summary>
        protected virtual void OnObservableItemCreated(TObservable item)
        {
            // Observable items simply pass error messages from inner source back to this class
            // for display to user.
            item.ErrorMessage += this.HandleItemErrorMessage;
        }

        /// <summary>
        /// Shows each item error under the caption "Error"; being an event handler it returns void,
        /// so the raising item doesn't wait for the box.
        /// </summary>
        private async void HandleItemErrorMessage(
            object? sender,
            ErrorMessageEventArgs e)
        {
            await this.MessageBoxService.ShowMessage(e.Message, "Error", MessageBoxImage.Error);
        }

        /// <summary>
        /// Default does nothing, so a confirmed recompute only raises Recomputed unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual Task RecomputeItemOnServer(TSource item)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Wraps each server record in a new observable item, keeping the server's order; Reload
        /// sorts afterwards. The error handler is attached before CopyFromSource, so any
        /// ErrorMessage raised while copying is already shown.
        /// </summary>
        protected virtual async Task<IEnumerable<TObservable>?> LoadItems()
        {
            var itemSourceEnumerable = await this.LoadItemsFromServer();
            List<TObservable> observableItems = [];

            foreach (var itemSource in itemSourceEnumerable)
            {
                TObservable observableItem = new();
                this.OnObservableItemCreated(observableItem);
                observableItem.CopyFromSource(itemSource);
                observableItems.Add(observableItem);
            }

            return observableItems;
        }

        /// <summary>
        /// Throws when nothing is selected, which RunTransaction turns into an error message.
        /// RequiresRecompute is read before the save, and the item sent is a fresh TSource filled
        /// from the selected item.
        /// </summary>
        protected virtual async Task SaveItems()
        {
            if (this.SelectedItem == null)
            {
                throw new InvalidNullStateException(nameof(this.SelectedItem));
            }

            var requiresRecompute = this.SelectedItem.RequiresRecompute();

            var sourceItem = this.SelectedItem.CopyToSource(new TSource());

            await this.SaveItemsToServer(sourceItem, this.SelectedItem.OriginalName ?? "");

            // Recompute if required and user consents

            if (requiresRecompute &&
                await this.ConfirmationService.Run(
                    "Recompute Required",
                    $"The changes you have made require recomputing " +
                    $"positions with this {this.ItemDescription.ToLower()}. Would you like to " +
                    $"recompute now?") == true)
            {
                // Runs only when a recompute is needed and the user answers true; declining keeps
                // the save but skips the recompute and Recomputed.
                await this.RecomputeItemOnServer(sourceItem);
                this.Recomputed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Both null checks throw before any server call, so nothing is deleted when the selection
        /// or its Source is missing.
        /// </summary>
        protected async Task DeleteItem()
        {
            if (this.SelectedItem == null)
            {
                throw new InvalidNullStateException(nameof(this.SelectedItem));
            }

            if (this.SelectedItem.Source == null)
            {
                throw new InvalidNullStateException(nameof(this.SelectedItem.Source));
            }

            await this.DeleteItemOnServer(this.SelectedItem.Source);
        }

        //
        // Close warning target 
        //

        public string CloseWarningTargetName => this.ItemDescription + " Editor";

        /// <summary>
        /// Warns whenever an add or edit is in progress, whether or not anything was actually
        /// changed.
        /// </summary>
        public bool ShouldWarnClose()
        {
            return this.IsEditing;
        }

        /// <summary>
        /// Returns true to stop the close. When not editing the window closes without asking;
        /// otherwise only a confirmation answer of true lets it close.
        /// </summary>
        public async Task<bool> ShouldCancelClose()
        {
            if (this.IsEditing == false)
            {
                return false;
            }

            return await this.ConfirmationService
                .Run("Confirm Close",
                    "Closing this window will discard any changes you have made. " +
                    "Are you sure you want to do this?") != true;
        }
    }
}
