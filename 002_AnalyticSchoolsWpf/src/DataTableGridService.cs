/*
 * Opens a non-modal grid window for a table and forwards the window's view-employee requests
 * through this service's own event. Each Run creates a new window, so several can be open at once,
 * and all of them report through the one event.
 */
using Analytic.Engine;
using Analytic.Engine.Wpf;
using Microsoft.Extensions.Logging;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Analytic.Schools.Wpf;

public class DataTableGridService : IDataTableGridService
{
    public event ViewEmployeeEventHandler ViewEmployeeRequested;

    private IReportService ReportService { get; set; }

    public DataTableGridService(IReportService reportService)
    {
        this.ReportService = reportService;
    }

    public void Run(GridDataTable table, string title, bool disableColumnReordering, bool enableGoToEmployee = false)
    {
        var window = new DataTableGridWindow(this.ReportService)
        {
            ViewModel =
            {
                Table = table,
                Title = title,
                DisableColumnReordering = disableColumnReordering,
                EnableGoToEmployee = enableGoToEmployee
            }
        };

        // The view model flag is inverted onto the grid: DisableColumnReordering set to true gives
        // CanUserReorderColumns set to false.
        window.Grid.CanUserReorderColumns = !window.ViewModel.DisableColumnReordering;
        window.ViewModel.ViewEmployeeRequested += this.OnViewEmployeeRequested;

        window.Show();
    }

    private void OnViewEmployeeRequested(object sender, ViewEmployeeEventArgs e)
    {
        // The event is raised only when it has a subscriber. The window's view model is replaced
        // by this service as sender, while the event arguments are passed unchanged.
        this.ViewEmployeeRequested?.Invoke(this, e);
    }
}
