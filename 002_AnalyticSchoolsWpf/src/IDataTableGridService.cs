/*
 * Shows a GridDataTable under a title; ViewEmployeeRequested carries requests to view an employee.
 */
using Analytic.Engine;

namespace Analytic.Schools.Wpf;

public interface IDataTableGridService
{
    event ViewEmployeeEventHandler ViewEmployeeRequested;

    void Run(GridDataTable table, string title, bool disableColumnReordering, bool enableGoToEmployee = false);
}
