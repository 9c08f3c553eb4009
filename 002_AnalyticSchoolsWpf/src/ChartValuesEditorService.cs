/*
 * Keeps at most one chart values editor window open. Run either restores and activates the
 * existing window, or creates, initializes and shows a new one. The Closed handler clears the
 * field so that the next Run creates a window again.
 */
using Analytic.Engine;

namespace Analytic.Schools.Wpf;

public class ChartValuesEditorService : IChartValuesEditorService, ICloseableService
{
    protected SimpleFactory<ChartValuesEditorWindow> WindowFactory { get; set; }

    protected ChartValuesEditorWindow Window { get; set; }

    public ChartValuesEditorService(SimpleFactory<ChartValuesEditorWindow> windowFactory)
    {
        this.WindowFactory = windowFactory;
    }

    public void Run(bool isEditable, bool isVariableLengthAccount)
    {
        if (this.Window != null)
        {
            if (this.Window.WindowState == System.Windows.WindowState.Minimized)
            {
                this.Window.WindowState = System.Windows.WindowState.Normal;
            }

            this.Window.Activate();

            return;
        }

        // The arguments are applied only when a window is created. A Run while a window is open
        // ignores isEditable and isVariableLengthAccount.
        this.Window = this.WindowFactory.Create();

        this.Window.ViewModel.Initialize(isEditable, isVariableLengthAccount);

        // Clearing the field on close is what lets AreInstancesRunning return false and lets Run
        // build a fresh window.
        this.Window.Closed += (s, e) => this.Window = null;

        this.OnWindowCreation();

        this.Window.Show();
    }

    /// <summary>
    /// Hook for derived classes. It runs after initialization and before Show.
    /// </summary>
    protected virtual void OnWindowCreation()
    {
    }

    public void CloseInstances()
    {
        this.Window?.Close();
    }

    public bool AreInstancesRunning()
    {
        return this.Window != null;
    }
}
