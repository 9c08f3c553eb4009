/*
 * Opens a report in its own window. Each run builds a fresh Unity container that holds the shared
 * instances passed in from outside and the per-report services, then resolves a ReportWindow from
 * it. Open windows are tracked by report type, so a second run of the same type overwrites the
 * stored entry, and closing a window removes the entry for its type. The view model's ReportRan
 * event is relayed outward as this service's own ReportRan.
 */
namespace Analytic.Schools.Wpf;
using System.Collections.Generic;
using System.Windows;
using Engine;
using Unity;
using Unity.Lifetime;
using Engine.Wpf;

public class ReportService : IReportService {
	public event EventHandler ReportRan; 
	private IClientConnection Connection { get; set; }
	private IReportEditorControlService ReportEditorControlService { get; set; }
	private ISaveFileService SaveFileService { get; set; }
	private Dictionary<ReportType, Window> ReportWindows { get; set; } = new();

	public ReportService(IClientConnection connection, IReportEditorControlService reportEditorControlService, ISaveFileService saveFileService) {
		Connection = connection;
		ReportEditorControlService = reportEditorControlService;
		SaveFileService = saveFileService;
	}
	public void Run(Report report) {
		Run(report, null);
	}

	/// <summary>
	/// This method is async void, so the caller gets control back at the first await. The window is
	/// shown only after report.Initialize completes.
	/// </summary>
	public async void Run(Report report, int? autoloadId) {
		var container = new UnityContainer();
		// ContainerControlledLifetimeManager makes each of these one instance within this
		// container, so everything resolved for this report shares it. Types registered without it
		// get a new instance on every resolve.
		container
			.RegisterInstance(Connection, new ContainerControlledLifetimeManager())
			.RegisterInstance(ReportEditorControlService, new ContainerControlledLifetimeManager())
			.RegisterInstance(SaveFileService, new ContainerControlledLifetimeManager())
			.RegisterType<IMessageBoxService, PopupMessageBoxService>()
			.RegisterType<ITextLogService, PopupTextLogService>()
			.RegisterType<IAddFolderService, AddFolderService>()
			.RegisterType<IMoveToFolderService, MoveToFolderService>()
			.RegisterType<IPrintPreviewService, PrintPreviewService>(new ContainerControlledLifetimeManager())
			.RegisterType<IReportFontsService, ReportFontsService>(new ContainerControlledLifetimeManager())
			.RegisterType<IReportHeaderEditorService, ReportHeaderEditorService>(new ContainerControlledLifetimeManager())
			.RegisterType<IDataTableGridService, DataTableGridService>(new ContainerControlledLifetimeManager())
			.RegisterType<IReportColumnStyleService, ReportColumnStyleService>(new ContainerControlledLifetimeManager())
			.RegisterType<ISectionBreakStyleService, SectionBreakStyleService>(new ContainerControlledLifetimeManager())
			.RegisterType<IFoundSetCache, FoundSetCache>(new ContainerControlledLifetimeManager())
			.RegisterType<IModalDialogGlobalOverlay, ModalDialogGlobalOverlay>(new ContainerControlledLifetimeManager())
			.RegisterType<ITransactionExecuter, TransactionExecuter>()
			.RegisterType<IConfirmationService, PopupConfirmationService>()
			.RegisterType<IStringEditorService, StringEditorService>()
			.RegisterType<IStringSelectionService, StringSelectionService>()
			.RegisterInstance<IReportService>(this);

		IReportTransactionHandler reportTransactionHandler;
		var disableServer = Environment.GetEnvironmentVariable("noserver");
			
		// Only the exact value "1" in the noserver environment variable selects the local handler.
		// Any other value, or no variable, builds the server handler on the registered connection.
		if (disableServer == "1") {
			reportTransactionHandler = new LocalReportTransactionHandler();
		} else {
			reportTransactionHandler = new ServerReportTransactionHandler(container.Resolve<IClientConnection>());
		}
			
		container.RegisterInstance(reportTransactionHandler);
		container.RegisterInstance(report);
		var displayer = new WindowOverlayDisplayer();
		container.RegisterInstance<IOverlayDisplayer>(displayer);
		
		// The window is resolved only after every registration above, so any of them can be
		// injected into it.
		var window = container.Resolve<ReportWindow>();

		window.Closing += (s, e) => {
			ReportWindows.Remove(report.ReportType);
		};
			
		// The displayer was registered before the window existed and is bound to it only here,
		// once the window is resolved.
		displayer.Window = window;
		window.ViewModel.IsSaveable = report.IsSaveable;
		window.ViewModel.AutoLoadId = autoloadId;
		window.ViewModel.ReportRan += HandleReportRan;
		ReportWindows[report.ReportType] = window;
		
		report.OverlayDisplayer = displayer;
		report.MessageBoxService = container.Resolve<IMessageBoxService>();
			
		// These services are resolved from this container, so the document gets the same font and
		// header-editor instances as anything else resolved for this report.
		report.Document.InitializeServices(
			container.Resolve<IReportFontsService>(),
			container.Resolve<IReportHeaderEditorService>());

		await report.Initialize();

		window.Show();
	}

	/// <summary>
	/// The event is re-raised with this service as sender, not the view model that raised it.
	/// </summary>
	private void HandleReportRan(object sender, EventArgs e) {
		ReportRan?.Invoke(this, EventArgs.Empty);
	}

}
