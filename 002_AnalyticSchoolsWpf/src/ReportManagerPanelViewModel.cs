/*
 * Drives a panel that lists report folders and their documents, and sends every change to a
 * transaction handler. Initialize loads the collection for the current Report's type.
 * LoadReportData rebuilds Folders as ObservableReportFolder wrappers and picks a folder. Each
 * command checks its preconditions, asks the user through a dialog service, then inside
 * RunTransaction calls the handler, reloads the whole collection and restores a selection. Report
 * must be set before Initialize and before any command except OpenDocument. The six selection
 * flags are recomputed whenever SelectedFolder or a folder's SelectedDocuments changes.
 */
using Analytic.Engine;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Analytic.Schools.Wpf
{
    internal partial class ReportManagerPanelViewModel : ObservableObject
    {
        /// <summary>
        /// Raised with EventArgs.Empty, so a subscriber has to read the selected document from this
        /// view model itself. It fires only when exactly one document is selected.
        /// </summary>
        public event EventHandler DocumentOpened;
        /// <summary>
        /// TransactionStarted and TransactionEnded bracket every RunTransaction call.
        /// TransactionEnded also fires after an action whose exception was caught, so listeners see
        /// the two events in pairs.
        /// </summary>
        public event EventHandler TransactionStarted;
        public event EventHandler TransactionEnded;

        private IReportTransactionHandler _transactionHandler;
        private Analytic.Engine.Wpf.IMessageBoxService _messageBoxService;
        private IConfirmationService _confirmationService;
        private IAddFolderService _addFolderService;
        private IMoveToFolderService _moveToFolderService;
        private IStringEditorService _stringEditorService;
        /// <summary>
        /// Typed as IFolder, but every reader casts it to ObservableReportFolder. Only wrappers
        /// built by LoadReportData may be assigned; any other IFolder type makes those casts throw
        /// InvalidCastException.
        /// </summary>
        private IFolder _selectedFolder;
        private Report _report;
        /// <summary>
        /// These six flags are never set from the selection directly. UpdateSelectionStatus
        /// recomputes all of them from the selected folder's SelectedDocuments.
        /// </summary>
        private bool _isSingleDocumentSelected;
        private bool _isAnyDocumentSelected;
        private bool _canMakePublic;
        private bool _canMakePrivate;
        private bool _canLock;
        private bool _canUnlock;

        /// <summary>
        /// Every service is used by at least one command. A null service only fails when a command
        /// that calls it runs, with a NullReferenceException.
        /// </summary>
        public ReportManagerPanelViewModel(IReportTransactionHandler transactionHandler, Analytic.Engine.Wpf.IMessageBoxService messageBoxService, IConfirmationService confirmationService, IAddFolderService addFolderService, IMoveToFolderService moveToFolderService, IStringEditorService stringEditorService)
        {
            TransactionHandler = transactionHandler;
            MessageBoxService = messageBoxService;
            ConfirmationService = confirmationService;
            AddFolderService = addFolderService;
            MoveToFolderService = moveToFolderService;
            StringEditorService = stringEditorService;

            // Subscribed after the service assignments, so their change notifications never reach
            // the handler. The handler only acts on SelectedFolder anyway.
            PropertyChanged += OnPropertyChange;
        }

        private IReportTransactionHandler TransactionHandler
        {
            get => _transactionHandler;
            set
            {
                // Assigning the same instance again raises no notification. The other setters
                // follow the same rule.
                if (Equals(_transactionHandler, value))
                {
                    return;
                }

                _transactionHandler = value;
                OnPropertyChanged(nameof(TransactionHandler));
            }
        }

        private Analytic.Engine.Wpf.IMessageBoxService MessageBoxService
        {
            get => _messageBoxService;
            set
            {
                if (Equals(_messageBoxService, value))
                {
                    return;
                }

                _messageBoxService = value;
                OnPropertyChanged(nameof(MessageBoxService));
            }
        }

        private IConfirmationService ConfirmationService
        {
            get => _confirmationService;
            set
            {
                if (Equals(_confirmationService, value))
                {
                    return;
                }

                _confirmationService = value;
                OnPropertyChanged(nameof(ConfirmationService));
            }
        }

        private IAddFolderService AddFolderService
        {
            get => _addFolderService;
            set
            {
                if (Equals(_addFolderService, value))
                {
                    return;
                }

                _addFolderService = value;
                OnPropertyChanged(nameof(AddFolderService));
            }
        }

        /// <summary>
        /// Starts as an empty collection so bindings have a source before Initialize.
        /// LoadReportData replaces the whole instance rather than clearing it, and this setter's
        /// notification makes bound views switch to the new one.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<IFolder> _folders = new System.Collections.ObjectModel.ObservableCollection<IFolder>();
        public System.Collections.ObjectModel.ObservableCollection<IFolder> Folders
        {
            get => _folders;
            set
            {
                if (Equals(_folders, value))
                {
                    return;
                }

                _folders = value;
                OnPropertyChanged(nameof(Folders));
            }
        }

        private IMoveToFolderService MoveToFolderService
        {
            get => _moveToFolderService;
            set
            {
                if (Equals(_moveToFolderService, value))
                {
                    return;
                }

                _moveToFolderService = value;
                OnPropertyChanged(nameof(MoveToFolderService));
            }
        }

        private IStringEditorService StringEditorService
        {
            get => _stringEditorService;
            set
            {
                if (Equals(_stringEditorService, value))
                {
                    return;
                }

                _stringEditorService = value;
                OnPropertyChanged(nameof(StringEditorService));
            }
        }

        public IFolder SelectedFolder
        {
            get => _selectedFolder;
            set
            {
                if (Equals(_selectedFolder, value))
                {
                    return;
                }

                _selectedFolder = value;
                // SelectedDocuments and both command properties are notified before SelectedFolder
                // itself. So by the time OnPropertyChange sees SelectedFolder and refreshes
                // CanExecute and the flags, bindings to those properties have already been told to
                // requery.
                OnPropertyChanged(nameof(SelectedDocuments));
                OnPropertyChanged(nameof(OpenDocumentCommand));
                OnPropertyChanged(nameof(NewDocumentCommand));
                OnPropertyChanged(nameof(SelectedFolder));
            }
        }

        /// <summary>
        /// Supplies ReportType for every reload and IsSaveable for Initialize. Initialize and every
        /// command except OpenDocument throw InvalidNullStateException while it is null;
        /// DeleteDocument first returns without error when nothing is selected.
        /// </summary>
        public Report Report
        {
            get => _report;
            set
            {
                if (Equals(_report, value))
                {
                    return;
                }

                _report = value;
                OnPropertyChanged(nameof(Report));
            }
        }

        public bool IsSingleDocumentSelected
        {
            get => _isSingleDocumentSelected;
            set
            {
                if (_isSingleDocumentSelected == value)
                {
                    return;
                }

                _isSingleDocumentSelected = value;
                OnPropertyChanged(nameof(IsSingleDocumentSelected));
            }
        }

        public bool IsAnyDocumentSelected
        {
            get => _isAnyDocumentSelected;
            set
            {
                if (_isAnyDocumentSelected == value)
                {
                    return;
                }

                _isAnyDocumentSelected = value;
                OnPropertyChanged(nameof(IsAnyDocumentSelected));
            }
        }

        public bool CanMakePublic
        {
            get => _canMakePublic;
            set
            {
                if (_canMakePublic == value)
                {
                    return;
                }

                _canMakePublic = value;
                OnPropertyChanged(nameof(CanMakePublic));
            }
        }

        public bool CanMakePrivate
        {
            get => _canMakePrivate;
            set
            {
                if (_canMakePrivate == value)
                {
                    return;
                }

                _canMakePrivate = value;
                OnPropertyChanged(nameof(CanMakePrivate));
            }
        }

        public bool CanLock
        {
            get => _canLock;
            set
            {
                if (_canLock == value)
                {
                    return;
                }

                _canLock = value;
                OnPropertyChanged(nameof(CanLock));
            }
        }

        public bool CanUnlock
        {
            get => _canUnlock;
            set
            {
                if (_canUnlock == value)
                {
                    return;
                }

                _canUnlock = value;
                OnPropertyChanged(nameof(CanUnlock));
            }
        }

        /// <summary>
        /// Builds a new array on every read, so each call reflects the current IsSelected values. A
        /// caller that keeps the result keeps the documents that were selected at that moment. With
        /// no folder it returns an empty array.
        /// </summary>
        private IEnumerable<ObservableReportDocumentProperties> SelectedDocuments
        {
            get
            {
                if (SelectedFolder is null)
                {
                    return Array.Empty<ObservableReportDocumentProperties>();
                }

                // The cast requires SelectedFolder to be an ObservableReportFolder, the only type
                // that exposes Documents here.
                return ((ObservableReportFolder)SelectedFolder)
                    .Documents
                    .Where(x => x.IsSelected)
                    .ToArray();
            }
        }

        /// <summary>
        /// Compares against the literal "SelectedFolder". If the property were renamed without
        /// updating this string, NewDocumentCommand's CanExecute and the six flags would stop
        /// refreshing, with no error.
        /// </summary>
        private void OnPropertyChange(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFolder")
            {
              NewDocumentCommand.NotifyCanExecuteChanged();
              UpdateSelectionStatus();
            }
        }

        /// <summary>
        /// Throws if Report is null. When Report.IsSaveable is false nothing is loaded, and Folders
        /// keeps its current contents, which start out empty.
        /// </summary>
        public async Task Initialize()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            if (Report.IsSaveable)
            {
                // Load failures are caught by RunTransaction and shown as a message, so they do
                // not propagate out of Initialize.
                await RunTransaction(async () =>
                {
                    var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                    LoadReportData(reportCollection);
                });
            }
        }

        /// <summary>
        /// Makes the document with this ID the only selected one in the current folder: every
        /// selected document is cleared first, then the match is marked. An ID not found in
        /// SelectedFolder's documents leaves nothing selected.
        /// </summary>
        private void SelectDocument(int id)
        {
            if (SelectedFolder is null)
            {
                return;
            }

            // Clearing IsSelected inside the loop does not disturb the iteration, because
            // SelectedDocuments returned an array copy.
            foreach (var document in SelectedDocuments)
            {
                document.IsSelected = false;
            }

            var newSelection = ((ObservableReportFolder)SelectedFolder)
                .Documents
                .FirstOrDefault(x => x.ID == id);

            if (newSelection is not null)
            {
                newSelection.IsSelected = true;
            }
        }

        /// <summary>
        /// Each flag is true when at least one selected document could change state. A mixed
        /// selection therefore enables both directions: with one public and one private report
        /// selected, CanMakePublic and CanMakePrivate are both true. With three selected,
        /// IsAnyDocumentSelected is true and IsSingleDocumentSelected is false. With no folder, all
        /// six are false.
        /// </summary>
        private void UpdateSelectionStatus()
        {
            IsAnyDocumentSelected = SelectedFolder is not null
                && ((ObservableReportFolder)SelectedFolder).SelectedDocuments.Count() > 0;

            IsSingleDocumentSelected = SelectedFolder is not null
                && ((ObservableReportFolder)SelectedFolder).SelectedDocuments.Count() == 1;

            CanMakePublic = SelectedFolder is not null
                && ((ObservableReportFolder)SelectedFolder).SelectedDocuments.Any(document => document.IsPublic == false);

            CanMakePrivate = SelectedFolder is not null
                && ((ObservableReportFolder)SelectedFolder).SelectedDocuments.Any(document => document.IsPublic == true);

            CanLock = SelectedFolder is not null
                && ((ObservableReportFolder)SelectedFolder).SelectedDocuments.Any(document => document.IsLocked == false);

            CanUnlock = SelectedFolder is not null
                && ((ObservableReportFolder)SelectedFolder).SelectedDocuments.Any(document => document.IsLocked == true);
        }

        /// <summary>
        /// Rebuilds the folder and document view from a ReportCollection, and every command reloads
        /// through here after a server call. Documents become new wrappers, so the selection on the
        /// previous wrappers is not carried over.
        /// </summary>
        internal void LoadReportData(ReportCollection reportCollection, int? forceSelectFolderId = null)
        {
            Folders = new System.Collections.ObjectModel.ObservableCollection<IFolder>(
                reportCollection
                    .Folders
                    .Select(x => new ObservableReportFolder(x)));

            // Each new wrapper's SelectedDocuments change feeds UpdateSelectionStatus. This keeps
            // the flags in step when the user selects documents within a folder, not only when the
            // folder changes.
            foreach (var folder in Folders.Cast<ObservableReportFolder>())
            {
                folder.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(ObservableReportFolder.SelectedDocuments))
                    {
                        UpdateSelectionStatus();
                    }
                };
            }

            // Documents are added in title order, using the default culture-aware string
            // comparison, so each folder receives them alphabetically. A document whose FolderID
            // matches no folder is skipped and does not appear anywhere.
            foreach (var document in reportCollection.Documents.OrderBy(x => x.Title))
            {
                var folder = Folders.FirstOrDefault(x => x.ID == document.FolderID) as ObservableReportFolder;

                if (folder is not null)
                {
                    folder.AddDocument(new ObservableReportDocumentProperties
                    {
                        ID = document.ID,
                        Title = document.Title,
                        IsLocked = document.IsLocked,
                        IsPublic = document.IsPublic,
                        Timestamp = document.Timestamp,
                        UserID = document.UserID
                    });
                }
            }

            // A previously selected folder is re-selected through its rebuilt wrapper, matched by
            // ID; if it no longer exists, nothing is selected at this point.
            SelectedFolder = Folders.FirstOrDefault(x => x.ID == SelectedFolder?.ID);

            // forceSelectFolderId only applies when nothing is selected at this point; a
            // re-selected folder is kept and the ID is ignored. An ID with no matching folder
            // yields null, and control falls through to the Main fallback.
            if (SelectedFolder is null && forceSelectFolderId is not null)
            {
                SelectedFolder = Folders
                    .FirstOrDefault(x => x.ID == forceSelectFolderId.Value) as ObservableReportFolder;
            }

            // Picks the root folder named exactly "Main" (ParentID null); a nested folder called
            // Main does not qualify. If no such folder exists, SelectedFolder stays null, which
            // disables NewDocument.
            if (SelectedFolder is null)
            {
                var selectedFolder = Folders
                    .FirstOrDefault(x => x.Name == "Main" && x.ParentID is null) as ObservableReportFolder;

                SelectedFolder = selectedFolder;
            }
        }

        /// <summary>
        /// Every server call in this class goes through here. Any exception from the action is
        /// caught and not rethrown, so no server failure propagates out of a command. A
        /// ServerException supplies its own caption; any other exception is shown under "Error".
        /// With messageOnError false, a failure is ignored without a message.
        /// </summary>
        private async Task RunTransaction(Func<Task> action, bool messageOnError = true)
        {
            try
            {
                // Raised inside the try block, so an exception thrown by a TransactionStarted
                // handler is caught and reported like a failed action.
                TransactionStarted?.Invoke(this, EventArgs.Empty);
                await action();
            }
            catch (Exception ex)
            {
                if (messageOnError)
                {
                    if (ex is ServerException serverEx)
                    {
                        await MessageBoxService.ShowMessage(serverEx.Message, serverEx.Caption, System.Windows.MessageBoxImage.Error);
                    }
                    else
                    {
                        await MessageBoxService.ShowMessage(ex.Message, "Error", System.Windows.MessageBoxImage.Error);
                    }
                }
            }

            // Placed after the try/catch, so it is raised both on success and after a caught
            // failure, once the error message has been awaited.
            TransactionEnded?.Invoke(this, EventArgs.Empty);
        }

        /* RelayCommands */

        [RelayCommand]
        private void OpenDocument()
        {
            // Both zero and several selected documents return here without raising DocumentOpened.
            if (!SelectedDocuments.Count().Equals(1))
            {
                Trace.WriteLine("Selected Doc count was greater than 1");
                return;
            }

            DocumentOpened?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// OnPropertyChange requeries CanExecute whenever SelectedFolder changes, so the command is
        /// disabled while no folder is selected.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanNewDocument))]
        private async Task NewDocument()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            if (SelectedFolder is null)
            {
                return;
            }

            // Every title already in this folder is passed as an excluded value. Only this folder
            // is checked, so the same title may exist in another folder.
            var titlesInCurrentFolder = ((ObservableReportFolder)SelectedFolder)
                .Documents
                .Select(x => x.Title)
                .ToArray();

            var result = await StringEditorService.Run(
                "New Report",
                "Enter a title for the new report",
                "",
                new StringEditorOptions
                {
                    AllowBlank = false,
                    ExcludeValues = titlesInCurrentFolder,
                    ExcludeValueMessage = "A report with this name already exists",
                    MaxLength = 100,
                    RestrictCharacters = true
                }
            );

            var title = result;

            // A null result ends the command without calling the server.
            if (title is null)
            {
                return;
            }

            await RunTransaction(async () =>
            {
                // After the add, the collection is reloaded and the returned ID is passed to
                // SelectDocument, which marks the new report if it is among SelectedFolder's
                // documents.
                var newDocumentID = await TransactionHandler.AddReport(SelectedFolder.ID, title);
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                LoadReportData(reportCollection);
                SelectDocument(newDocumentID);
            });
        }

        /// <summary>
        /// Read through the generated command's CanExecute. It is re-evaluated only when
        /// NotifyCanExecuteChanged is called from OnPropertyChange.
        /// </summary>
        private bool CanNewDocument()
        {
            return SelectedFolder is not null;
        }

        [RelayCommand]
        private async Task RenameDocument()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            // Unlike NewDocument, a missing folder here throws instead of returning quietly.
            if (SelectedFolder is null)
            {
                throw new InvalidNullStateException("SelectedFolder");
            }

            if (SelectedDocuments.Count() != 1)
            {
                return;
            }

            var document = SelectedDocuments.Single();
            var previousTitle = document.Title;
            var documentID = document.ID;

            // The report's own ID is left out, so keeping the current title is not treated as a
            // duplicate. That unchanged result is handled below.
            var titlesInCurrentFolder = ((ObservableReportFolder)SelectedFolder)
                .Documents
                .Where(x => x.ID != document.ID)
                .Select(x => x.Title)
                .ToArray();

            var result = await StringEditorService.Run(
                "Rename Report",
                "Enter a new title for the report",
                document.Title,
                new StringEditorOptions
                {
                    AllowBlank = false,
                    ExcludeValues = titlesInCurrentFolder,
                    ExcludeValueMessage = "A report with this name already exists",
                    MaxLength = 100,
                    RestrictCharacters = true
                }
            );

            var title = result;

            // An unchanged title or a null result sends nothing. For example, "Term 1" returned
            // unchanged as "Term 1" ends the command here.
            if (title == previousTitle || title is null)
            {
                return;
            }

            await RunTransaction(async () =>
            {
                // documentID was captured before the dialog, so after the reload the same report
                // is selected again by ID.
                await TransactionHandler.RenameReport(document.ID, title);
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                LoadReportData(reportCollection);
                SelectDocument(documentID);
            });
        }

        [RelayCommand]
        private async Task DuplicateDocument()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            if (SelectedFolder is null)
            {
                throw new InvalidNullStateException("SelectedFolder");
            }

            if (SelectedDocuments.Count() != 1)
            {
                return;
            }

            var document = SelectedDocuments.Single();

            // Unlike rename, the original's own title stays excluded. For a report titled
            // "Attendance", the suggested "Attendance (copy)" can be accepted, but reusing
            // "Attendance" is rejected.
            var titlesInCurrentFolder = ((ObservableReportFolder)SelectedFolder)
                .Documents
                .Select(x => x.Title)
                .ToArray();

            var result = await StringEditorService.Run(
                "Duplicate Report",
                "Enter a title for the new report",
                $"{document.Title} (copy)",
                new StringEditorOptions
                {
                    AllowBlank = false,
                    ExcludeValues = titlesInCurrentFolder,
                    ExcludeValueMessage = "A report with this name already exists",
                    MaxLength = 100,
                    RestrictCharacters = true
                }
            );

            var title = result;

            if (title is null)
            {
                return;
            }

            await RunTransaction(async () =>
            {
                // DuplicateReport returns the copy's ID, and that copy is selected after the
                // reload rather than the original.
                var newDocumentID = await TransactionHandler.DuplicateReport(document.ID, title);
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                LoadReportData(reportCollection);
                SelectDocument(newDocumentID);
            });
        }

        [RelayCommand]
        private async Task DeleteDocument()
        {
            // This check comes before the Report check, so with nothing selected the command does
            // nothing even while Report is null.
            if (SelectedDocuments.Count() == 0)
            {
                return;
            }

            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            // The plural wording is the default, for example "delete the 2 selected reports". A
            // single selection replaces it with that report's quoted title.
            string message = $"Are you sure you want to delete the {SelectedDocuments.Count()} selected reports?";

            if (SelectedDocuments.Count() == 1)
            {
                message = $"Are you sure you want to delete the \"{SelectedDocuments.Single().Title}\" report?";
            }

            var result = await ConfirmationService.Run("Confirm Delete", message);

            // The confirmation result is a bool?. Only an explicit true proceeds; false and null
            // both cancel.
            if (result != true)
            {
                return;
            }

            await RunTransaction(async () =>
            {
                // SelectedDocuments is read again here, after the dialog, so the IDs sent are
                // those selected when the transaction runs. No document is selected again after
                // the reload.
                await TransactionHandler.DeleteReports(SelectedDocuments.Select(x => x.ID));
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                LoadReportData(reportCollection);
            });
        }

        [RelayCommand]
        private async Task MoveDocument()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            if (!SelectedDocuments.Any())
            {
                return;
            }

            // The dialog receives the full Folders collection. A null folder ID ends the command
            // with nothing moved.
            var folderID = await MoveToFolderService.Run(Folders);

            if (folderID is null)
            {
                return;
            }

            await RunTransaction(async () =>
            {
                // SelectedDocuments is evaluated before the reload, while the moved documents are
                // still marked as selected.
                await TransactionHandler.MoveReports(SelectedDocuments.Select(x => x.ID), folderID.Value);
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                // The target folder is passed as the folder to select, but LoadReportData only
                // uses it when SelectedFolder is null.
                LoadReportData(reportCollection, folderID.Value);
            });
        }

        [RelayCommand]
        private async Task MakePublic()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            // documentIDs is a lazy projection over the array SelectedDocuments returns now. Any,
            // the server call and First therefore all see the same IDs, even after LoadReportData
            // rebuilds the folders.
            var documentIDs = SelectedDocuments.Select(document => document.ID);

            if (!documentIDs.Any())
            {
                return;
            }

            await RunTransaction(async () =>
            {
                await TransactionHandler.SetReportVisibility(documentIDs, true);
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                LoadReportData(reportCollection);
                // Only the first ID is passed back to SelectDocument, so a selection of several
                // documents is reduced to one after the change.
                SelectDocument(documentIDs.First());
            });
        }

        [RelayCommand]
        private async Task MakePrivate()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            var documentIDs = SelectedDocuments.Select(document => document.ID);

            if (!documentIDs.Any())
            {
                return;
            }

            await RunTransaction(async () =>
            {
                // Same flow as MakePublic, with the visibility flag false.
                await TransactionHandler.SetReportVisibility(documentIDs, false);
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                LoadReportData(reportCollection);
                SelectDocument(documentIDs.First());
            });
        }

        [RelayCommand]
        private async Task LockDocument()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            var documentIDs = SelectedDocuments.Select(document => document.ID);

            if (!documentIDs.Any())
            {
                return;
            }

            await RunTransaction(async () =>
            {
                // All selected IDs are sent whatever each document's current IsLocked value is.
                // CanLock only requires at least one of them to be unlocked.
                await TransactionHandler.SetReportLockStatus(documentIDs, true);
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                LoadReportData(reportCollection);
                SelectDocument(documentIDs.First());
            });
        }

        [RelayCommand]
        private async Task UnlockDocument()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            var documentIDs = SelectedDocuments.Select(document => document.ID);

            if (!documentIDs.Any())
            {
                return;
            }

            await RunTransaction(async () =>
            {
                // Same flow as LockDocument, with the lock flag false.
                await TransactionHandler.SetReportLockStatus(documentIDs, false);
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                LoadReportData(reportCollection);
                SelectDocument(documentIDs.First());
            });
        }

        [RelayCommand]
        private async Task AddFolder()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            // The dialog gets the current Folders so a parent can be chosen. Its result carries
            // Name and ParentID, and null ends the command.
            var result = await AddFolderService.Run(Folders);

            if (result is null)
            {
                return;
            }

            await RunTransaction(async () =>
            {
                var newFolderId = await TransactionHandler.AddFolder(Report.ReportType, result.Name, result.ParentID);
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                // The new folder's ID is passed as the folder to select, applied only when
                // SelectedFolder is null at that point.
                LoadReportData(reportCollection, newFolderId);
            });
        }

        [RelayCommand]
        private async Task DeleteFolder()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            if (SelectedFolder is null)
            {
                return;
            }

            var folder = (ObservableReportFolder)SelectedFolder;

            bool folderEmpty = true;

            // A folder counts as empty only with no documents and no folder whose ParentID is its
            // ID. A folder holding one subfolder and no reports is therefore refused.
            if (folder.Documents.Any() || Folders.Any(x => x.ParentID == folder.ID))
            {
                folderEmpty = false;
            }

            if (folderEmpty == false)
            {
                await MessageBoxService.ShowMessage("The folder is not empty and cannot be deleted", "Error", System.Windows.MessageBoxImage.Error);
                return;
            }

            // This guard runs after the emptiness check, so a non-empty root Main folder gets the
            // "not empty" message instead. Only the root Main folder (ParentID null) is protected;
            // a nested folder named Main can be deleted.
            if (SelectedFolder.Name == "Main")
            {
                if (SelectedFolder.ParentID is null)
                {
                    await MessageBoxService.ShowMessage("The Main folder cannot be deleted", "Error", System.Windows.MessageBoxImage.Error);
                    return;
                }
            }

            bool? result = await ConfirmationService.Run(
                "Confirm Folder Delete",
                $"Are you sure you want to delete the \"{SelectedFolder.Name}\" folder?"
            );

            // Only an explicit true from the confirmation deletes; false and null leave the folder
            // in place.
            if (result == true)
            {
                await RunTransaction(async () =>
                {
                    await TransactionHandler.DeleteFolder(SelectedFolder.ID);
                    var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                    LoadReportData(reportCollection);
                });
            }
        }

        [RelayCommand]
        private async Task RenameFolder()
        {
            if (Report is null)
            {
                throw new InvalidNullStateException("Report");
            }

            if (SelectedFolder is null)
            {
                return;
            }

            // Same root-only rule as DeleteFolder: a nested folder named Main can be renamed.
            if (SelectedFolder.Name == "Main")
            {
                if (SelectedFolder.ParentID is null)
                {
                    await MessageBoxService.ShowMessage("The Main folder cannot be renamed", "Error", System.Windows.MessageBoxImage.Error);
                    return;
                }
            }

            var parentID = SelectedFolder.ParentID;

            // Siblings are folders with the same ParentID. For a root folder both sides are null,
            // and == on int? treats two nulls as equal, so the other root folders count as
            // siblings. The folder itself is excluded, so keeping its name passes.
            var siblings = Folders
                .Where(x => x.ParentID == parentID && x.ID != SelectedFolder.ID)
                .ToArray();

            // Folder names allow up to 50 characters and, unlike report titles, set no
            // RestrictCharacters option.
            var result = await StringEditorService.Run(
                "Rename Folder",
                "Please enter a new name for the folder",
                SelectedFolder.Name,
                new StringEditorOptions
                {
                    AllowBlank = false,
                    MaxLength = 50,
                    ExcludeValues = siblings.Select(x => x.Name),
                    ExcludeValueMessage = "A folder with this name already exists"
                }
            );

            var newName = result;

            // Unlike RenameDocument, an unchanged name is still sent to the server.
            if (newName is null)
            {
                return;
            }

            await RunTransaction(async () =>
            {
                await TransactionHandler.RenameFolder(SelectedFolder.ID, newName);
                var reportCollection = await TransactionHandler.LoadReports(Report.ReportType);
                LoadReportData(reportCollection);
            });
        }
    }
}
