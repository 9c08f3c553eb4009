/*
 * Hosts the chart value editor. It binds the view model, sends overlay messages from the model's
 * services into OverlayGrid, moves selection and editing to rows the model adds, and asks the
 * model before it closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Interaction logic for ChartValuesEditorWindow.xaml
/// </summary>
public partial class ChartValuesEditorWindow : CustomWindow, IOverlayContainer
{       
    public ChartValuesEditorViewModel ViewModel { get; set; }
       
    // IOverlayContainer
    public Panel OverlayContainer => OverlayGrid;

    public ChartValuesEditorWindow(ChartValuesEditorViewModel viewModel)
    {
        InitializeComponent();

        ViewModel = viewModel;
            
        DataContext = viewModel;

        ViewModel.ItemAdded += OnItemAdded;

        // One displayer for this window is shared by every service that accepts overlays. Services
        // that do not implement IOverlayingService are left unchanged.
        WindowOverlayDisplayer overlayDisplayer = new WindowOverlayDisplayer(this);
        if (ViewModel.TransactionExecuter is IOverlayingService overlayingTransactionExecuter)
            overlayingTransactionExecuter.OverlayDisplayer = overlayDisplayer;

        if (ViewModel.MessageBoxService is IOverlayingService overlayingMessageBoxService)
            overlayingMessageBoxService.OverlayDisplayer = overlayDisplayer;

        if (ViewModel.ConfirmationService is IOverlayingService overlayingConfirmationService)
            overlayingConfirmationService.OverlayDisplayer = overlayDisplayer;
    }

    private void OnLoaded(object sender, RoutedEventArgs e) => ViewModel.InitializeCommand.Execute(null);

    private void OnItemAdded(object sender, EventArgs e)
    {
        // Treats the last row in the grid as the new item and does nothing when the grid is empty.
        if (MainDataGrid.Items.Count > 0)
        {
            object newItem = MainDataGrid.Items[MainDataGrid.Items.Count - 1];
            MainDataGrid.SelectedItem = newItem;

            // Updating the layout first makes the new row exist before it is scrolled into view
            // and its first column is put into edit mode.
            MainDataGrid.UpdateLayout();
            MainDataGrid.ScrollIntoView(newItem);
            MainDataGrid.CurrentCell = new DataGridCellInfo(newItem, MainDataGrid.Columns[0]);
            MainDataGrid.BeginEdit();
        }
    }

    protected override async void OnCloseClicked()
    {
        // The window stays open when the model's check returns true.
        if (await ViewModel.ShouldCancelClose())
            return;

        Close();
    }
}
