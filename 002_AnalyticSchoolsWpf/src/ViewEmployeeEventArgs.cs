/*
 * Event data carrying a single employee ID, set in the constructor.
 */
namespace Analytic.Schools.Wpf;

public class ViewEmployeeEventArgs : EventArgs
{
    public int EmployeeID { get; set; }

    public ViewEmployeeEventArgs(int employeeID)
    {
        EmployeeID = employeeID;
    }
}
