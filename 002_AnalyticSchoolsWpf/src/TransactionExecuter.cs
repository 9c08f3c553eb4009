/*
 * Runs an awaited action between showing and closing a wait overlay, returning true on success and
 * false if the action throws. On failure, the exception message is kept in ErrorMessage. When
 * messageOnError is set, the message is also shown through the message box service on the same
 * overlay displayer, using a ServerException's own caption.
 */
using System.Threading.Tasks;
using System.Windows;
using Analytic.Engine;
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Runs send/receive transactions with a wait overlay
/// </summary>
public class TransactionExecuter : ITransactionExecuter, IOverlayingService {
	public IOverlayDisplayer OverlayDisplayer { get; set; }
	private IMessageBoxService MessageBoxService { get; set; }
	private IClientConnection ClientConnection { get; set; }
	public string ErrorMessage { get; set; }

	/// <summary>
	/// Initializes a new instance of the TransactionExecuter class.
	/// </summary>
	public TransactionExecuter(IOverlayDisplayer overlayDisplayer, IMessageBoxService messageBoxService, IClientConnection clientConnection) {
		OverlayDisplayer = overlayDisplayer;
		MessageBoxService = messageBoxService;
		ClientConnection = clientConnection;
	}

	public async Task<bool> RunTransaction(Func<Task> action, bool showWaitOverlay = true, bool showWaitProgress = false, bool messageOnError = true, IOverlayDisplayer overlayDisplayer = null) {
		ErrorMessage = null;

		// A displayer passed in replaces the stored one for this call and for later calls.
		if (overlayDisplayer != null)
			OverlayDisplayer = overlayDisplayer;

		// With showWaitProgress the overlay is given the client connection; otherwise it is built
		// without one.
		var waitOverlay = showWaitProgress ? new WaitOverlay(ClientConnection) : new WaitOverlay();

		try {
			if (showWaitOverlay)
				OverlayDisplayer?.ShowOverlay(waitOverlay);
			
			await action();
		}
		catch (Exception exception) {
			ErrorMessage = exception.Message;

			if (messageOnError) {
				// When the message box service takes an overlay displayer, it is pointed at this
				// one so the error appears where the wait overlay is.
				if (MessageBoxService is IOverlayingService overlayingService)
					overlayingService.OverlayDisplayer = OverlayDisplayer;

				if (exception is ServerException serverException)
					await MessageBoxService.ShowMessage(serverException.Message, serverException.Caption, MessageBoxImage.Error);
				else
					await MessageBoxService.ShowMessage(exception.Message, "Error", MessageBoxImage.Error);
			}

			return false;
		} finally {
			// The finally block runs after the catch, so the wait overlay stays open while the
			// error message is awaited, and it is closed on both success and failure.
			if (showWaitOverlay) {
				OverlayDisplayer?.CloseOverlay();
				waitOverlay?.Close();
			}
		}

		return true;
	}
}
