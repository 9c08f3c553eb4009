using System.Windows.Controls;

namespace Analytic.Schools.Wpf;

public class ReportTab : UserControl
{
    /// <summary>
    /// The header of the tab that this control associates with
    /// </summary>
    public string Header { get; set; } = "";
}
