/*
 * Edits a report document's header or footer in a modal window. The window's view model is loaded
 * from the chosen part and shown with ShowDialog. On a true result, the edited header, if any, is
 * written back into that same part.
 */
namespace Analytic.Schools.Wpf;
using System.Threading.Tasks;
using Analytic.Engine;

internal class ReportHeaderEditorService : IReportHeaderEditorService {
	private ObservableReportDocument Document { get; set; }
	private HeaderEditorWindow Dialog { get; set; }
	private SimpleFactory<HeaderEditorWindow> DialogFactory { get; set; }

	public ReportHeaderEditorService(SimpleFactory<HeaderEditorWindow> dialogFactory)
		=> DialogFactory = dialogFactory;

	public Task<bool> Run(ObservableReportDocument document, bool isFooter) {
		Document = document;
		Dialog = DialogFactory.Create();
		Dialog.ViewModel.IsFooter = isFooter;
		Dialog.ViewModel.SetHeader(isFooter ? document.Footer : document.Header);
		var result = Dialog.ShowDialog();

		// ShowDialog returns a nullable bool, so both false and null end here and leave the
		// document untouched.
		if (result != true) return Task.FromResult(false);
			
		if (Dialog.ViewModel.Header != null) {
			if (isFooter)
				Dialog.ViewModel.Header.SaveToObject(Document.Footer);
			else
				Dialog.ViewModel.Header.SaveToObject(Document.Header);
		}
			
		return Task.FromResult(true);
	}
}
