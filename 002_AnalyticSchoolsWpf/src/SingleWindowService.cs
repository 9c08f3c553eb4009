/*
 * Keeps at most one window of type T, owned by the main window. Run restores and activates an
 * existing window or creates and shows a new one. The Closed handler clears the reference so that
 * the next Run creates a fresh window.
 */
using System.Windows;
using Analytic.Engine;

namespace Analytic.Schools.Wpf;

public class SingleWindowService<T> : ICloseableService where T : Window {
	protected SimpleFactory<T> WindowFactory { get; set; }
	protected T Window { get; set; }

	public SingleWindowService(SimpleFactory<T> windowFactory)
		=> WindowFactory = windowFactory;

	public void Run() {
		if (Window != null) {
			if (Window.WindowState == WindowState.Minimized)
				Window.WindowState = WindowState.Normal;
			Window.Activate();
		} else {
			Window = WindowFactory.Create();
			Window.Owner = Application.Current.MainWindow;
			Window.Closed += (s, e) => Window = null;
			OnWindowCreation();
			Window.Show();
		}
	}

	/// <summary>
	/// Hook for subclasses, called after Owner and Closed are set and before Show.
	/// </summary>
	protected virtual void OnWindowCreation() { }

	public void CloseInstances() {
		Window?.Close();
	}

	public bool AreInstancesRunning() {
		return Window != null;
	}

}
