/*
 * Opens the chart values editor; the two flags pass editability and variable-length account mode.
 */
namespace Analytic.Schools.Wpf;

public interface IChartValuesEditorService
{
    void Run(bool isEditable, bool isVariableLengthAccount);
}
