/*
 * Presents an HR report document as bindable state: picked columns, section breaks, sorts,
 * found-set choices and stored finds. CopyFromSource fills the collections and flags from an
 * HRReportDocument, and CopyToSource writes them back. MsgEncode and MsgDecode both go through a
 * temporary document. Each picker item carries its model in ExtraData: an HRColumn for columns and
 * an ObservableSectionBreak for breaks and sorts. The commands cast on that and throw
 * InvalidOperationException when it does not hold. Section breaks stay grouped by BreakType, and
 * after any change to selection or order the code re-queries the move and style commands through
 * NotifyCanExecuteChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Analytic.Engine;
using Analytic.Engine.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

#pragma warning disable CS4014, VSTHRD100, CA2252

// ReSharper disable ConvertToAutoPropertyWithPrivateSetter
// ReSharper disable AsyncVoidLambda

namespace Analytic.Schools.Wpf
{
    public partial class HrReportDocumentViewModel : ObservableReportDocument
    {
        /// <summary>
        /// Only Clear assigns this, replacing it with a blank document before reloading the view
        /// model from it.
        /// </summary>
        private HRReportDocument _source = new();
        private HrStandardReport _report;
        private IReportColumnStyleService _columnStyleService;
        private ISectionBreakStyleService _sectionBreakStyleService;
        private ITextLogService _textLogService;
        private IFoundSetCache _foundSetCache;
        private MsgData _encodedOptions;

        private HRReportDocument Source { get => _source;
            set { if (Equals(_source, value)) return; _source = value; OnPropertyChanged(nameof(Source)); }
        }

        /// <summary>
        /// Besides Report, the setter raises change notifications under the names of the three find
        /// commands, because those commands reach the message box and overlay services through
        /// Report; bindings then re-read the command properties.
        /// </summary>
        private HrStandardReport Report { get => _report; set
        {
            if (Equals(_report, value)) return;
            _report = value;
            OnPropertyChanged(nameof(StoreFindsCommand));
            OnPropertyChanged(nameof(ViewEmployeeFindCommand));
            OnPropertyChanged(nameof(ViewPositionFindCommand));
            OnPropertyChanged(nameof(Report));
        } }
        
        public IReportColumnStyleService ColumnStyleService { get => _columnStyleService; set { if (Equals(_columnStyleService, value)) return; _columnStyleService = value; OnPropertyChanged(nameof(ColumnStyleService)); } }
        public ISectionBreakStyleService SectionBreakStyleService { get => _sectionBreakStyleService; set { if (Equals(_sectionBreakStyleService, value)) return; _sectionBreakStyleService = value; OnPropertyChanged(nameof(SectionBreakStyleService)); } }
        /// <summary>
        /// Also raises notifications for the find commands, which depend on this service, before
        /// raising its own.
        /// </summary>
        public ITextLogService TextLogService { get => _textLogService; set { if (Equals(_textLogService, value)) return; _textLogService = value; OnPropertyChanged(nameof(ViewEmployeeFindCommand)); OnPropertyChanged(nameof(StoreFindsCommand)); OnPropertyChanged(nameof(ViewPositionFindCommand)); OnPropertyChanged(nameof(TextLogService)); } }
        private IFoundSetCache FoundSetCache { get => _foundSetCache; set { if (Equals(_foundSetCache, value)) return; _foundSetCache = value; OnPropertyChanged(nameof(StoreFindsCommand)); OnPropertyChanged(nameof(FoundSetCache)); } }

        [ObservableProperty]
        private IEnumerable<HRReportField> _allFields = Array.Empty<HRReportField>();

        [ObservableProperty]
        private IEnumerable<HRReportField> _filteredFields = Array.Empty<HRReportField>();

        /// <summary>
        /// Maps a category name to the items offered under it; every assignment rebuilds
        /// AvailableBreakFields through OnAvailableFieldsChanged.
        /// </summary>
        [ObservableProperty]
        private Dictionary<string, IEnumerable<object>> _availableFields = new();

        [ObservableProperty]
        private Dictionary<string, IEnumerable<object>> _availableBreakFields = new();

        /// <summary>
        /// ExtraData of each item is the HRColumn built by AddColumn or taken from the loaded
        /// document.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PickerItem> _pickedColumns = new();

        /// <summary>
        /// ExtraData of each item is an ObservableSectionBreak; items are kept grouped by
        /// BreakType, with order kept within a group.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PickerItem> _pickedBreaks = new();

        /// <summary>
        /// ExtraData of each item is an ObservableSectionBreak; AddSort gives new ones BreakType
        /// Sort.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PickerItem> _pickedSorts = new();
        
        /// <summary>
        /// Sort is not in this list, so it offers only the three listed types.
        /// </summary>
        public static readonly ObservableCollection<SectionBreakType> AllBreakTypes = new()
        {
            SectionBreakType.None,
            SectionBreakType.Files,
            SectionBreakType.HidePage
        };

        /// <summary>
        /// Stands for the document's two booleans UseEmployeeFoundSet and UsePositionFoundSet, with
        /// All meaning neither is set.
        /// </summary>
        [ObservableProperty]
        private FoundSetSelection _selectionSet;

        [ObservableProperty]
        private bool _useAllPositionsOfEmps;

        [ObservableProperty]
        private bool _useCurrentAssignment;

        [ObservableProperty]
        private bool _showActiveJobsOnly;

        [ObservableProperty]
        private bool _showAssignedJobsOnly;

        [ObservableProperty]
        private bool _showPrimaryJobsOnly;

        [ObservableProperty]
        private bool _useStoredFinds;

        /// <summary>
        /// Bytes produced by EncodeFind; null means no find is stored and disables
        /// ViewEmployeeFindCommand.
        /// </summary>
        [ObservableProperty]
        private byte[] _storedEmployeeFind;

        [ObservableProperty]
        private byte[] _storedPositionFind;

        [ObservableProperty]
        private bool _activeJobSelectionEnabled;

        [ObservableProperty]
        private bool _assignedJobSelectionEnabled;

        /// <summary>
        /// Carried from the loaded document to the saved one unchanged.
        /// </summary>
        public MsgData EncodedOptions { get => _encodedOptions;
            set { if (Equals(_encodedOptions, value)) return; _encodedOptions = value; OnPropertyChanged(nameof(EncodedOptions)); }
        }

        /// <summary>
        /// Set by HandleBreakSelectionChange only when exactly one break is selected, otherwise
        /// null.
        /// </summary>
        [ObservableProperty]
        private PickerItem _selectedBreak;

        [ObservableProperty]
        private PickerItem _selectedSort;


        [ObservableProperty]
        private bool _repeatSectionHeadings;

        /// <summary>
        /// Assigns through the property setters rather than the fields, so each dependent change
        /// notification is raised during construction.
        /// </summary>
        public HrReportDocumentViewModel(
            IReportColumnStyleService textColumnStyleService,
            ISectionBreakStyleService sectionBreakStyleService, 
            IFoundSetCache foundSetCache,
            ITextLogService textLogService, 
            HrStandardReport report)
        {
            ColumnStyleService = textColumnStyleService;
            SectionBreakStyleService = sectionBreakStyleService;
            FoundSetCache = foundSetCache;
            TextLogService = textLogService;
            Report = report;
        }

        /// <summary>
        /// Copies the new dictionary so that the extra "Grand Total" entry lands only in the break
        /// list and not in AvailableFields itself. The indexer overwrites an existing "Grand Total"
        /// key instead of throwing on a duplicate.
        /// </summary>
        partial void OnAvailableFieldsChanged(Dictionary<string, IEnumerable<object>> oldValue, Dictionary<string, IEnumerable<object>> newValue)
        {
            var breakFields = new Dictionary<string, IEnumerable<object>>(AvailableFields);
            breakFields["Grand Total"] = new object[] { "Grand Total" };
            AvailableBreakFields = breakFields;
        }

        /// <summary>
        /// Resets to a new empty document and reloads every collection and flag from it.
        /// </summary>
        public override void Clear()
        {
            Source = new HRReportDocument();
            CopyFromSource(Source);
        }

        /// <summary>
        /// Searches FilteredFields, not AllFields, comparing names with EqualsNoCase, and returns
        /// the first match or null.
        /// </summary>
        private HRReportField? GetField(string fieldName)
        {
            var fld = FilteredFields.FirstOrDefault(x => x.FieldName.EqualsNoCase(fieldName));
            return fld;
        }

        /// <summary>
        /// Looks a field up by the category and text a picker item shows, since picker items do not
        /// carry the internal field name.
        /// </summary>
        private HRReportField? GetField(string displayCategory, string displayName)
        {
            var fld = FilteredFields.FirstOrDefault(x => x.DisplayCategory.EqualsNoCase(displayCategory) && x.DisplayName.EqualsNoCase(displayName));
            return fld;
        }

        /// <summary>
        /// Builds an HRColumn from the field definition and attaches it to the new picker item.
        /// When no field matches, the item is left without ExtraData.
        /// </summary>
        [RelayCommand]
        private void AddColumn(PickerItemAddArgs args)
        {
            var item = args.Item;
            var fld = GetField(item.Category, item.Text);
            if (fld is null)
                return;

            var col = new HRColumn
            {
                DisplayCategory = item.Category,
                DisplayName = item.Text,
                FieldName = fld.FieldName,
                Title = fld.DisplayName,
                Datatype = fld.Type,
            };
            
            // Number formatting and totalling come straight from the field definition, so each new
            // column starts with the field's defaults.
            col.NumericFormat.DecimalPlaces = fld.DecimalPlaces;
            col.NumericFormat.AddCommas = fld.EnableCommas;
            col.EnableTotalling = fld.CanTotal;

            if (fld.IsCustomField)
            {
                col.IsCustomField = true;
                col.CustomFieldGroup = fld.CustomFieldGroup;
                col.CustomFieldNumber = fld.CustomFieldNumber;
            }

            // Int and Decimal align right (Far), DateTime is centred, and every other type aligns
            // left; for example a SqlDbType.Money field falls through to Near.
            if (fld.Type == SqlDbType.Int || fld.Type == SqlDbType.Decimal)
                col.Alignment = StringAlignment.Far;
            else if (fld.Type == SqlDbType.DateTime)
                col.Alignment = StringAlignment.Center;
            else
                col.Alignment = StringAlignment.Near;
            
            item.ExtraData = col;
        }

        /// <summary>
        /// Sizes the buffer with GetEncodeLength and encodes at offset 0, which is the offset the
        /// view commands decode from with MsgDataMap.Decode.
        /// </summary>
        private static byte[] EncodeFind(FindDataCollection findData)
        {
            var data = findData.MsgEncode();
            var rawData = new byte[data.GetEncodeLength()];
            data.Encode(rawData, 0);
            return rawData;
        }

        /// <summary>
        /// Rebuilds the three lists from the document, keeping only entries whose FieldName appears
        /// in AllFields, so AllFields must be filled before this runs. Names are compared with ==,
        /// which is case-sensitive, unlike GetField.
        /// </summary>
        public void CopyFromSource(HRReportDocument o)
        {
            base.CopyFromSource(o);

            PickedColumns.Clear();
            // The document's own HRColumn objects become ExtraData, so later style edits act on
            // those same instances.
            PickedColumns.AddRange(o.Columns
                .Where(col => AllFields.Any(field=> field.FieldName == col.FieldName))
                .Select(x => new PickerItem { Category = x.DisplayCategory, Text = x.DisplayName, ExtraData = x }));
            
            PickedBreaks.Clear();
            // Grand Total breaks are kept even though they match no field; each break or sort is
            // wrapped in a new ObservableSectionBreak hooked to OnSectionBreakProperyChange.
            PickedBreaks.AddRange(o.SectionBreakData.Breaks
                .Where(col => AllFields.Any(field=> field.FieldName == col.FieldName) || col.IsGrandTotal)
                .Select(x => new PickerItem { Category = x.DisplayCategory, Text = x.DisplayName, ExtraData = CreateObservableSectionBreak(x) }));
            
            PickedSorts.Clear();
            PickedSorts.AddRange(o.SectionBreakData.Sort
                .Where(col => AllFields.Any(field=> field.FieldName == col.FieldName))
                .Select(x => new PickerItem { Category = x.DisplayCategory, Text = x.DisplayName, ExtraData = CreateObservableSectionBreak(x) }));

            RepeatSectionHeadings = o.SectionBreakData.RepeatSectionHeadings;
            // Both flags set gives EmployeeAndPosition, only one gives that one, and neither gives
            // All.
            SelectionSet = o.UseEmployeeFoundSet && o.UsePositionFoundSet ? FoundSetSelection.EmployeeAndPosition :
                o.UsePositionFoundSet ? FoundSetSelection.Position :
                o.UseEmployeeFoundSet ? FoundSetSelection.Employee :
                FoundSetSelection.All;
            UseAllPositionsOfEmps = o.UseAllPositionsOfEmps;
            UseCurrentAssignment = o.UseCurrentAssignment;
            ShowActiveJobsOnly = o.ShowActiveJobsOnly;
            ShowAssignedJobsOnly = o.ShowAssignedJobsOnly;
            ShowPrimaryJobsOnly = o.ShowPrimaryJobsOnly;
            UseStoredFinds = o.UseStoredFinds;
            StoredEmployeeFind = o.StoredEmpFind;
            StoredPositionFind = o.StoredPosnFind;

            // Stored finds and the break list have just been replaced, so the commands that depend
            // on them re-query CanExecute.
            ViewEmployeeFindCommand.NotifyCanExecuteChanged();
            ViewPositionFindCommand.NotifyCanExecuteChanged();
            MoveBreakUpCommand.NotifyCanExecuteChanged();
            MoveBreakDownCommand.NotifyCanExecuteChanged();
            EncodedOptions = o.EncodedOptions;
        }

        /// <summary>
        /// Every break and sort goes through here so that its PropertyChanged is hooked; a later
        /// BreakType edit then re-orders PickedBreaks.
        /// </summary>
        private ObservableSectionBreak CreateObservableSectionBreak(SectionBreak? source = null)
        {
            var workingSb = new ObservableSectionBreak();
            if (source is not null)
                workingSb.CopyFromSource(source);
            workingSb.PropertyChanged += OnSectionBreakProperyChange;
            return workingSb;
        }

        /// <summary>
        /// Handles changes from both breaks and sorts, since both are created by
        /// CreateObservableSectionBreak. A BreakType change triggers a stable re-order of
        /// PickedBreaks: items sort by BreakType and ties keep their old index. For example, if one
        /// of three items changes to a type equal to its neighbour's, the relative order among
        /// same-type items is unchanged.
        /// </summary>
        private void OnSectionBreakProperyChange(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ObservableSectionBreak.BreakType))
            {
                if (PickedBreaks.Any(x => x.ExtraData is not ObservableSectionBreak))
                    throw new InvalidOperationException(
                        "PickedBreaks has ExtraData that is not ObservableSectionBreak");
                
                // We must re-sort the items in our ObservableCollection so that the UI is updated
                var currOrder = PickedBreaks.Select((x, i) => new { PickerItem = x, Index = i })
                    .OrderBy(x => ((ObservableSectionBreak)x.PickerItem.ExtraData!).BreakType)
                    .ThenBy(x => x.Index)
                    .ToArray();
                // currOrder was materialised with ToArray above, so clearing the collection here
                // does not empty the sequence being re-added.
                PickedBreaks.Clear();
                PickedBreaks.AddRange(currOrder.Select(x => x.PickerItem));
            }

            // Runs for any property change, since BreakType and IsGrandTotal both decide whether a
            // break may move.
            MoveBreakUpCommand.NotifyCanExecuteChanged();
            MoveBreakDownCommand.NotifyCanExecuteChanged();
        }
        
        /// <summary>
        /// Writes the lists and flags into o and returns it. Breaks and sorts are copied into new
        /// SectionBreak objects, while columns pass on the HRColumn instances themselves.
        /// </summary>
        public HRReportDocument CopyToSource(HRReportDocument o)
        {
            base.CopyToSource(o);

            // These checks run after base.CopyToSource, so on failure o already holds the base
            // values but none of the lists below.
            if (PickedBreaks.Any(x => x.ExtraData is not ObservableSectionBreak))
                throw new InvalidOperationException("PickedBreaks has ExtraData that is not ObservableSectionBreak");

            if (PickedColumns.Any(x => x.ExtraData is not HRColumn))
                throw new InvalidOperationException("PickedColumns has ExtraData that is not HRColumn");

            o.SectionBreakData.Breaks.Clear();
            o.SectionBreakData.Breaks.AddRange(PickedBreaks.Select(x => ((ObservableSectionBreak)x.ExtraData!).CopyToSource(new SectionBreak())));
            o.SectionBreakData.Sort.Clear();
            o.SectionBreakData.Sort.AddRange(PickedSorts.Select(x => ((ObservableSectionBreak)x.ExtraData!).CopyToSource(new SectionBreak())));
            o.SectionBreakData.RepeatSectionHeadings = RepeatSectionHeadings;
            o.Columns = PickedColumns.Select(x => (HRColumn)x.ExtraData!).ToList();
            // Reverses the mapping in CopyFromSource; All sets both flags to false.
            o.UseEmployeeFoundSet = SelectionSet == FoundSetSelection.Employee || SelectionSet == FoundSetSelection.EmployeeAndPosition;
            o.UsePositionFoundSet = SelectionSet is FoundSetSelection.Position or FoundSetSelection.EmployeeAndPosition;
            o.UseAllPositionsOfEmps = UseAllPositionsOfEmps;
            o.UseCurrentAssignment = UseCurrentAssignment;
            o.ShowActiveJobsOnly = ShowActiveJobsOnly;
            o.ShowAssignedJobsOnly = ShowAssignedJobsOnly;
            o.ShowPrimaryJobsOnly = ShowPrimaryJobsOnly;
            o.UseStoredFinds = UseStoredFinds;
            o.StoredEmpFind = StoredEmployeeFind;
            o.StoredPosnFind = StoredPositionFind;
            o.EncodedOptions = EncodedOptions;
            
            return o;
        }

        /// <summary>
        /// Encoding goes through a temporary HRReportDocument, so the byte format is the document's
        /// own.
        /// </summary>
        public override MsgData MsgEncode()
        {
            var temp = new HRReportDocument();
            CopyToSource(temp);
            return temp.MsgEncode();
        }

        /// <summary>
        /// Decoded data passes through CopyFromSource, so entries whose field is not in AllFields
        /// are dropped here as well.
        /// </summary>
        public override void MsgDecode(MsgData data)
        {
            var temp = new HRReportDocument();
            temp.MsgDecode(data);
            CopyFromSource(temp);
        }

        /// <summary>
        /// When validating only for saving, every check is skipped. Otherwise at least one column
        /// must be picked, and no field may be both a break and a sort.
        /// </summary>
        public override bool Validate(bool validateForSavingOnly, out string? errorMessage)
        {
            errorMessage = null;
            if (validateForSavingOnly)
                return true;
            
            if (PickedColumns.Count == 0)
            {
                errorMessage = "At least one column must be selected";
                return false;
            }

            // Compares the FieldName of each break against every sort and takes the first break
            // with a match, or null.
            var firstMatchingSortAndSectionBreakColumn = PickedBreaks.FirstOrDefault(br => PickedSorts.Any(sort=>((ObservableSectionBreak)sort.ExtraData!).FieldName == ((ObservableSectionBreak)br.ExtraData!).FieldName));
            if (firstMatchingSortAndSectionBreakColumn is not null)
            {
                var item = (ObservableSectionBreak)firstMatchingSortAndSectionBreakColumn.ExtraData!;
                errorMessage = $"The same field ({item.DisplayCategory}: {item.DisplayName}) cannot be set as both a section break and a sort field. " +
                               $"All section breaks will always be sorted on automatically, so it is not necessary to also set it as a sort field.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// A new break starts as HidePage and then takes its BreakType from a neighbour, so adding
        /// it keeps PickedBreaks grouped by type. The "Grand Total" entry is instead forced to
        /// insert index 0 and copies the type of the current first break.
        /// </summary>
        [RelayCommand]
        private void AddBreak(PickerItemAddArgs args)
        {
            if (PickedBreaks.Any(x => x.ExtraData is not ObservableSectionBreak))
                throw new InvalidOperationException("PickedBreaks has ExtraData that is not ObservableSectionBreak");

            var item = args.Item;
            var workingSb = CreateObservableSectionBreak();
            
            // ExtraData is attached before any early return, so every item in PickedBreaks keeps
            // an ObservableSectionBreak, as the casts elsewhere require.
            item.ExtraData = workingSb;
            
            workingSb.DisplayCategory = item.Category;
            workingSb.DisplayName = item.Text;
            workingSb.BreakType = SectionBreakType.HidePage;
            
            if (item.Text == "Grand Total")
            {
                workingSb.IsGrandTotal = true;
                // Writes 0 back into the args, overriding where the item was dropped.
                args.InsertIndex = 0;

                if (PickedBreaks.Count > 0)
                    workingSb.BreakType = ((ObservableSectionBreak)PickedBreaks[0].ExtraData!).BreakType;
            }
            else
            {
                var fld = GetField(item.Category, item.Text);
                if (fld is null)
                    return;
                
                workingSb.FieldName = fld.FieldName;
                
                // InsertIndex 2 with three breaks copies the type of PickedBreaks[1]. Index 0 with
                // a non-empty list copies the first break's type. A negative index, or one past
                // Count, keeps HidePage.
                if (args.InsertIndex > 0 && args.InsertIndex <= PickedBreaks.Count)
                {
                    var preceedingSb = (ObservableSectionBreak)PickedBreaks[args.InsertIndex - 1].ExtraData!;
                    workingSb.BreakType = preceedingSb.BreakType; 
                }
                else if (args.InsertIndex == 0 && PickedBreaks.Any())
                {
                    var firstSb = (ObservableSectionBreak)PickedBreaks[0].ExtraData!;
                    workingSb.BreakType = firstSb.BreakType; 
                }
            }

            MoveBreakUpCommand.NotifyCanExecuteChanged();
            MoveBreakDownCommand.NotifyCanExecuteChanged();
        }

        [RelayCommand]
        private void HandleColumnSelectionChanged()
        {
            ChangeColumnStyleCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// The finally block refreshes the break commands on both the early-return and the normal
        /// path.
        /// </summary>
        [RelayCommand]
        private void HandleBreakSelectionChange()
        {
            try
            {
                if (PickedBreaks.Count(x => x.IsSelected) != 1)
                {
                    SelectedBreak = null;
                    return;
                }

                // The count check above guarantees exactly one match, so SingleOrDefault cannot
                // throw here.
                SelectedBreak = PickedBreaks.SingleOrDefault(x => x.IsSelected);
            }
            finally
            {
                ChangeBreakStyleCommand.NotifyCanExecuteChanged();
                MoveBreakUpCommand.NotifyCanExecuteChanged();
                MoveBreakDownCommand.NotifyCanExecuteChanged();
            }
        }

        private bool CanChangeColumnStyle()
        {
            return PickedColumns.Count(x => x.IsSelected) == 1;
        }

        /// <summary>
        /// Checks the selection count again because the command can run on a stale CanExecute. The
        /// column's field is looked up by FieldName to supply its SqlDbType, and the service
        /// receives the HRColumn object itself.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanChangeColumnStyle))]
        private async Task ChangeColumnStyle()
        {
            if (PickedColumns.Any(x => x.ExtraData is not HRColumn))
                throw new InvalidOperationException("PickedColumns has ExtraData that is not HRColumn");

            var selectedColumns = PickedColumns
                .Where(x => x.IsSelected && x.ExtraData is not null)
                .Select(x => (HRColumn)x.ExtraData!);

            if (selectedColumns.Count() != 1)
                return;

            var selectedItem = selectedColumns.First();
            var fld = GetField(selectedItem.FieldName);
            if (fld is null) return;

            await ColumnStyleService.Run(selectedItem, Report!.OverlayDisplayer, fld.Type);
        }

        /// <summary>
        /// Throws rather than returning false when an item's ExtraData has the wrong type.
        /// </summary>
        private bool CanChangeBreakStyle()
        {
            if (PickedBreaks.Any(x => x.ExtraData is not ObservableSectionBreak))
                throw new InvalidOperationException("PickedBreaks has ExtraData that is not ObservableSectionBreak");

            var selectedColumns = PickedBreaks
                .Where(x => x.IsSelected && x.ExtraData is not null)
                .Select(x => (ObservableSectionBreak)x.ExtraData!);
            
            return selectedColumns.Count() == 1;
        }

        [RelayCommand(CanExecute = nameof(CanChangeBreakStyle))]
        private async Task ChangeBreakStyle()
        {
            if (PickedBreaks.Any(x => x.ExtraData is not ObservableSectionBreak))
                throw new InvalidOperationException("PickedBreaks has ExtraData that is not ObservableSectionBreak");

            var selectedColumns = PickedBreaks
                .Where(x => x.IsSelected && x.ExtraData is not null)
                .Select(x => (ObservableSectionBreak)x.ExtraData!);
            
            if (selectedColumns.Count() != 1)
                return;

            var selectedItem = selectedColumns.First();
            await SectionBreakStyleService.Run(selectedItem, Report!.OverlayDisplayer);
        }

        /// <summary>
        /// Clears both stored finds first, then stores the employee find and then the position
        /// find, stopping at the first missing or failing one with an error message. If the
        /// employee step fails, both stay null. If the position step fails, the employee bytes
        /// remain. The success message shows only when both are stored, and the finally block
        /// re-queries both view commands in every case.
        /// </summary>
        [RelayCommand]
        private void StoreFinds()
        {
            try
            {
                StoredEmployeeFind = null;
                StoredPositionFind = null;
                try
                {
                    var data = FoundSetCache.LoadEmployeeFind();
                    if (data is null)
                    {
                        Report!.MessageBoxService.ShowMessage("No Employee Find could be found. Try running " +
                                                              "a new Employee Find and saving the Find again.", "Error", MessageBoxImage.Error);
                        return;
                    }
                    
                    StoredEmployeeFind = EncodeFind(data);
                }
                catch (Exception)
                {
                    Report!.MessageBoxService.ShowMessage("There was an error saving the Employee Find. Try running " +
                                                          "a new Employee Find and saving the Find again.", "Error", MessageBoxImage.Error);
                    return;
                }
                
                try
                {
                    var data = FoundSetCache.LoadPositionFind();
                    if (data is null)
                    {
                        Report!.MessageBoxService.ShowMessage("No Position Find could be found. Try running " +
                                                              "a new Position Find and saving the Find again.", "Error", MessageBoxImage.Error);
                        return;
                    }
                    
                    StoredPositionFind = EncodeFind(data);
                }
                catch (Exception)
                {
                    Report!.MessageBoxService.ShowMessage("There was an error saving the Position Find. Try running " +
                                                          "a new Position Find and saving the Find again.", "Error", MessageBoxImage.Error);
                    return;
                }
                
                Report!.MessageBoxService.ShowMessage("The employee and position Finds have been saved to this report", "Success", MessageBoxImage.Information);
            }
            finally
            {
                ViewEmployeeFindCommand.NotifyCanExecuteChanged();
                ViewPositionFindCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Decodes the bytes made by EncodeFind back into a FindDataCollection and shows its text
        /// through the log service.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanViewEmployeeFind))]
        private void ViewEmployeeFind()
        {
            if (StoredEmployeeFind is null)
                return;

            var map = new MsgDataMap();
            map.Decode(StoredEmployeeFind, 0);
            var data = new FindDataCollection();
            data.MsgDecode(map);

            TextLogService.Run("Stored Employee Find", data.ToString(), Report!.OverlayDisplayer);
        }

        private bool CanViewEmployeeFind()
        {
            return StoredEmployeeFind is not null;
        }

        [RelayCommand(CanExecute = nameof(CanViewPositionFind))]
        private void ViewPositionFind()
        {
            if (StoredPositionFind is null)
                return;
            
            var map = new MsgDataMap();
            map.Decode(StoredPositionFind, 0);
            var data = new FindDataCollection();
            data.MsgDecode(map);

            TextLogService.Run("Stored Position Find", data.ToString(), Report!.OverlayDisplayer);
        }

        private bool CanViewPositionFind()
        {
            return StoredPositionFind is not null;
        }


        /// <summary>
        /// Moves the selected break one place up, then re-queries both move commands since the
        /// neighbours have changed.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanMoveBreakUp))]
        private void MoveBreakUp()
        {
            MoveSelected(PickedBreaks, -1);
            MoveBreakUpCommand.NotifyCanExecuteChanged();
            MoveBreakDownCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Returns true only when exactly one break is selected, it is not Grand Total, it is not
        /// first, and the item above is not Grand Total and has the same BreakType. For example, in
        /// [Grand Total, A, B] with A selected, the item above is Grand Total, so the result is
        /// false.
        /// </summary>
        private bool CanMoveBreakUp()
        {
            if (PickedBreaks.Any(x => x.ExtraData is not ObservableSectionBreak))
                throw new InvalidOperationException("PickedBreaks has ExtraData that is not ObservableSectionBreak");

            var selectedColumns = PickedBreaks
                .Where(x => x.IsSelected && x.ExtraData is not null);
            if (selectedColumns.Count() != 1)
                return false;
            
            var selectedItem = selectedColumns.Single();
            var sb = (ObservableSectionBreak)selectedItem.ExtraData!;
            
            if (sb.IsGrandTotal)
                return false;

            var selectedItemIndex = PickedBreaks.IndexOf(selectedItem);
            if (selectedItemIndex == 0)
                return false;
            
            var prevItemExtraData = (ObservableSectionBreak)PickedBreaks[selectedItemIndex-1].ExtraData!;

            if (prevItemExtraData.IsGrandTotal)
                return false;
            
            if (prevItemExtraData.BreakType != sb.BreakType)
                return false;

            return true;
        }
        
        [RelayCommand(CanExecute = nameof(CanMoveBreakDown))]
        private void MoveBreakDown()
        {
            MoveSelected(PickedBreaks, 1);
            MoveBreakUpCommand.NotifyCanExecuteChanged();
            MoveBreakDownCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Returns false for Grand Total, for the last item, and when the next item's BreakType
        /// differs, so a move never breaks up a type group.
        /// </summary>
        private bool CanMoveBreakDown()
        {
            if (PickedBreaks.Any(x => x.ExtraData is not ObservableSectionBreak))
                throw new InvalidOperationException("PickedBreaks has ExtraData that is not ObservableSectionBreak");
            
            var selectedColumns = PickedBreaks
                .Where(x => x.IsSelected && x.ExtraData is not null);
            if (selectedColumns.Count() != 1)
                return false;
            
            var selectedItem = selectedColumns.Single();
            var sb = (ObservableSectionBreak)selectedItem.ExtraData!;

            if (sb.IsGrandTotal)
                return false;

            var selectedItemIndex = PickedBreaks.IndexOf(selectedItem);
            if (selectedItemIndex >= PickedBreaks.Count - 1)
                return false;
            
            var nextItemExtraData = (ObservableSectionBreak)PickedBreaks[selectedItemIndex+1].ExtraData!;

            if (nextItemExtraData.BreakType != sb.BreakType)
                return false;

            return true;
        }

        /// <summary>
        /// Moves the one selected item of the list by offset places.
        /// </summary>
        private static void MoveSelected(ObservableCollection<PickerItem> items, int offset)
        {
            // Single throws unless exactly one selected item has ExtraData; the CanMove checks
            // make sure that holds before a move runs. Move shifts the item by one place and
            // raises a single move notification.
            var index = items.IndexOf(items.Single(x => x.IsSelected && x.ExtraData is not null));
            items.Move(index, index + offset);
        }

        /// <summary>
        /// Attaches a sort entry with BreakType Sort; when no field matches, it returns before
        /// creating one, leaving ExtraData unset.
        /// </summary>
        [RelayCommand]
        private void AddSort(PickerItemAddArgs args)
        {
            var item = args.Item;
            var fld = GetField(item.Category, item.Text);
            if (fld is null)
                return;

            var workingSb = CreateObservableSectionBreak();
            
            item.ExtraData = workingSb;
            
            workingSb.DisplayCategory = item.Category;
            workingSb.DisplayName = item.Text;
            workingSb.FieldName = fld.FieldName!;
            workingSb.BreakType = SectionBreakType.Sort;
            
            MoveBreakUpCommand.NotifyCanExecuteChanged();
            MoveBreakDownCommand.NotifyCanExecuteChanged();
        }

        [RelayCommand(CanExecute = nameof(CanMoveSortUp))]
        private void MoveSortUp()
        {
            MoveSelected(PickedSorts, -1);
            MoveSortUpCommand.NotifyCanExecuteChanged();
            MoveSortDownCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Sorts have no type grouping or Grand Total entry, so only the single selection and the
        /// position are checked.
        /// </summary>
        private bool CanMoveSortUp()
        {
            if (PickedSorts.Any(x => x.ExtraData is not ObservableSectionBreak))
                throw new InvalidOperationException("PickedSorts has ExtraData that is not ObservableSectionBreak");

            var selectedColumns = PickedSorts
                .Where(x => x.IsSelected && x.ExtraData is not null);
            if (selectedColumns.Count() != 1)
                return false;
            
            var selectedItem = selectedColumns.Single();

            var selectedItemIndex = PickedSorts.IndexOf(selectedItem);
            if (selectedItemIndex == 0)
                return false;
            
            return true;
        }
        
        [RelayCommand(CanExecute = nameof(CanMoveSortDown))]
        private void MoveSortDown()
        {
            MoveSelected(PickedSorts, 1);
            MoveSortUpCommand.NotifyCanExecuteChanged();
            MoveSortDownCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Returns false unless exactly one sort is selected and it is not the last in the list.
        /// </summary>
        private bool CanMoveSortDown()
        {
            if (PickedSorts.Any(x => x.ExtraData is not ObservableSectionBreak))
                throw new InvalidOperationException("PickedSorts has ExtraData that is not ObservableSectionBreak");
            
            var selectedColumns = PickedSorts
                .Where(x => x.IsSelected && x.ExtraData is not null);
            if (selectedColumns.Count() != 1)
                return false;
            
            var selectedItem = selectedColumns.Single();

            var selectedItemIndex = PickedSorts.IndexOf(selectedItem);
            if (selectedItemIndex >= PickedSorts.Count - 1)
                return false;
            
            return true;
        }
    }
}
