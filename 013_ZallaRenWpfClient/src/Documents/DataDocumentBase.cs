/*
 * Ties a manuscript data model and its view model into a document that can be opened from storage,
 * written back, calculated, rendered to images and driven by routed commands. The constructor
 * forwards the data model's dirty and calculation events as the document's own and registers the
 * command handlers. The command bar and the child command target both follow the view model's
 * active presentation. Open reads the file through the storage repository and hands the stream to
 * Load, while Save and Store serialize through SaveToXmlDocument after BeforeSave. Reload, Save
 * and style sheet application run their tasks under the progress tracker and send failures to the
 * error sink.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Analytics.Analyses;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Social;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Unity;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// Base of the documents that hold a manuscript (<see cref="ManuscriptData"/>, shown through
	/// <see cref="ManuscriptView"/>): opening and saving it as a file, its calculation, images of its
	/// presentations, and the document commands (style sheets, sharing, print, export) on the
	/// active presentation.
	/// </summary>
	public abstract class DataDocumentBase : DocumentBase, IFileDocument, ICalculationTarget, ICommandBarSource, ISaveDocumentCopy
	{
		/// <summary>
		/// Backing field of Path; it stays null until the document is opened from or saved to a
		/// file.
		/// </summary>
		private Mri? m_path;

		protected DataDocumentBase(
			IUnityContainer container,
			ManuscriptDataModel manuscriptDataModel,
			IManuscriptViewModel manuscriptViewModel,
			ICommandBarService commandBarService,
			IUsageCounter usageCounter,
			ILogger logger,
			IErrorSink errorSink,
			IStorageRepository storageRepository,
			IProgressTrackerController progressTracker,
			IStyleSheetController styleSheetController,
			ITemporaryFileManager temporaryFileManager,
			IShareData shareData,
			ImageGenerator imageGenerator)
			: base(container)
		{
			ManuscriptData = manuscriptDataModel;
			ManuscriptView = manuscriptViewModel;
			CommandBarService = commandBarService;
			UsageCounter = usageCounter;
			Logger = logger;
			ErrorSink = errorSink;
			StorageRepository = storageRepository;
			ProgressTracker = progressTracker;
			StyleSheetController = styleSheetController;
			TemporaryFileManager = temporaryFileManager;
			ShareData = shareData;
			ImageGenerator = imageGenerator;

			// Keeps IsDocumentDirty in step with the manuscript's flag, so clearing
			// IsManuscriptDirty after a load or save also clears the document's dirty state.
			ManuscriptData.IsManuscriptDirtyChanged += (s, e) => IsDocumentDirty = ManuscriptData.IsManuscriptDirty;
			// Re-raises the data model's calculation events with this document as sender, because
			// listeners subscribe to the ICalculationTarget events and not to the model.
			ManuscriptData.CalculationDirtyChanged += (s, e) => IsCalculationDirtyChanged?.Invoke(this, EventArgs.Empty);
			ManuscriptData.PendingCalculationDirtyChanged += (s, e) => HasPendingCalculationDirtyChanged?.Invoke(this, EventArgs.Empty);
			ManuscriptData.CalculationsCompleted += (s, e) => CalculationsCompleted?.Invoke(this, e);
			// CommandBars and ChildCommandTarget both derive from the active presentation, so the
			// command bar is refreshed whenever that changes.
			ManuscriptView.PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == nameof(IManuscriptViewModel.ActivePresentationViewModel))
					CommandBarService.NotifyRefresh();
			};

			AddHandler(CommonCommands.SendToTwitter, ExecuteSendToTwitter, CanExecuteSendToTwitter);
			AddHandler(CommonCommands.SendToLinkedIn, ExecuteSendToLinkedIn, CanExecuteSendToLinkedIn);
			AddHandler(CommonCommands.Share, ExecuteShare, CanExecuteShare);
			AddHandler(ApplicationCommands.Print, ExecutePrint, CanExecutePrint);
			AddHandler(CommonCommands.Export, ExecuteExport, CanExecuteExport);
			AddHandler(CommonCommands.SelectStyleSheet, ExecuteSelectStyleSheet, CanExecuteSelectStyleSheet);
			AddHandler(CommonCommands.ApplyStyleSheet, ExecuteApplyStyleSheet, CanExecuteApplyStyleSheet);
			// Reload is offered only while the document has a path, and it runs without an undo
			// action.
			AddHandler(CommonCommands.ReloadDocument, o => Reload(false), o => HasSource);
		}

		public ManuscriptDataModel ManuscriptData { get; }

		public IManuscriptViewModel ManuscriptView { get; }

		protected ICommandBarService CommandBarService { get; }

		protected IUsageCounter UsageCounter { get; }

		protected ILogger Logger { get; }

		protected IErrorSink ErrorSink { get; }

		protected IStorageRepository StorageRepository { get; }

		protected IProgressTrackerController ProgressTracker { get; }

		protected IStyleSheetController StyleSheetController { get; }

		protected ITemporaryFileManager TemporaryFileManager { get; }

		protected IShareData ShareData { get; }

		protected ImageGenerator ImageGenerator { get; }

		/// <summary>
		/// This is null when there is no active view model or when it is not a presentation view
		/// model; the share and print commands require it to be set.
		/// </summary>
		private IPresentationViewModel? ActivePresentation => ManuscriptView.ActivePresentationViewModel as IPresentationViewModel;

		#region File

		public bool HasSource => Path != null;

		public Mri? Path
		{
			get => m_path;
			set
			{
				// Only a reported update to a non-null path renames the document, so a path ending
				// in "Sales.xml" gives the name "Sales"; setting null keeps the last name.
				if (UpdateProperty(ref m_path, value) && value != null)
					Name = value.FileNameWithoutExtension;
			}
		}

		public bool IsEmbedded { get; set; }

		public Func<IFileDocument, CancelResult>? SaveRequestAction { get; set; }

		public Func<IFileDocument, CloseMode, CancelResult>? CloseRequestAction { get; set; }

		public Action<IDocument>? ClosedRequestAction { get; set; }

		public bool IsLoadedFromPath(Mri path) => Path?.Equals(path) == true;

		public async Task Open(Mri path, CancellationToken cancellationToken)
		{
			// Path and the Ready state are set only after reading and loading both succeed; if
			// either throws, the exception reaches the caller with the state still Loading and the
			// old path kept.
			State = DocumentState.Loading;
			var file = await StorageRepository.ReadFile(path, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(true);
			// The file's data stream is disposed as soon as Load has consumed it.
			using (file.Data)
				await Load(file.Data, cancellationToken).ConfigureAwait(true);
			Path = path;
			State = DocumentState.Ready;
		}

		public Task Load(Stream stream, CancellationToken cancellationToken)
		{
			// The load data is resolved from the document's own container and filled from the XML
			// root before the manuscript takes it over.
			var loadData = Resolver.Resolve<ManuscriptDataModel.ManuscriptLoadData>();
			loadData.LoadFromXml(XDocument.Load(stream).Root!);
			ManuscriptData.LoadFromData(loadData);
			// Name is read here, before Open assigns the new Path, so the manuscript gets the name
			// the document had when loading started.
			ManuscriptData.DocumentName = Name!;
			ManuscriptView.InitializePresentation();
			// The freshly loaded manuscript starts clean; everything here runs synchronously and a
			// completed task is returned.
			ManuscriptData.IsManuscriptDirty = false;
			return Task.CompletedTask;
		}

		public async Task Store(Stream stream, bool resetDirty, bool catchAndReportCalculationErrors, bool? embedInHouseSeries, CancellationToken cancellationToken = default)
		{
			BeforeSave();
			// Only an explicit true calculates first; null and false write the XML straight away.
			if (embedInHouseSeries == true)
			{
				// The embedded series are collected by a calculation.
				try
				{
					// Cancellation always propagates; other errors are swallowed and reported only
					// when catchAndReportCalculationErrors is set, and the document is then still
					// written.
					await ManuscriptData.CalculateAsync(new CalculationContext(), cancellationToken).ConfigureAwait(true);
				}
				catch (Exception ex) when (catchAndReportCalculationErrors && ex is not OperationCanceledException)
				{
					ErrorSink.ReportError(ex, "Failed to calculate document");
				}
			}
			// Unlike Save, Store leaves Path untouched and clears the dirty flag only when
			// resetDirty asks for it.
			SaveToXmlDocument(embedInHouseSeries).Save(stream);
			if (resetDirty)
				ManuscriptData.IsManuscriptDirty = false;
		}

		public virtual void BeforeSave()
		{
		}

		/// <summary>
		/// Writes the document to the path and makes it the document's file.
		/// </summary>
		public async Task Save(Mri path, bool? embedInHouseSeries, CancellationToken cancellationToken)
		{
			BeforeSave();
			// The XML is buffered in memory because the repository takes a byte array; GetBuffer
			// can be longer than the data written, so the stream length limits the bytes sent.
			using var stream = new MemoryStream();
			SaveToXmlDocument(embedInHouseSeries).Save(stream);
			await StorageRepository.WriteFile(path, stream.GetBuffer(), (int)stream.Length, GetFileMetadataToSave(), false, cancellationToken).ConfigureAwait(true);
			// Path and the dirty flag change only after the write completes, so a failed write
			// leaves the document on its previous file and still dirty.
			Path = path;
			ManuscriptData.IsManuscriptDirty = false;
		}

		/// <summary>
		/// The metadata written with the file on save.
		/// </summary>
		protected virtual FileMetadata GetFileMetadataToSave() => new();

		protected virtual XDocument SaveToXmlDocument(bool? embedInHouseSeries) => ManuscriptData.SaveToXmlDocument(embedInHouseSeries);

		public CancelResult Reload(bool createUndoAction)
		{
			// A document without a file has nothing to reload.
			if (Path == null)
				return CancelResult.Cancelled;
			var cts = new CancellationTokenSource();
			// Open starts before it is awaited; the token source goes to the progress tracker so
			// that loading can be cancelled from there.
			var task = Open(Path, cts.Token);
			// Any outcome for which TryCatchFile returns false is reported as Cancelled, and such
			// a reload is not counted.
			if (!ErrorSink.TryCatchFile(() => ProgressTracker.Await(task, cts, "Loading document"), cts))
				return CancelResult.Cancelled;
			UsageCounter.Increment($"{DocumentType}.Reload");
			return CancelResult.Success;
		}

		public CancelResult Save()
		{
			// A document that has no file yet goes through SaveAs, which asks the holding activity
			// for a path.
			if (Path == null)
				return SaveAs();
			// The save passes a null embedInHouseSeries and gives the progress tracker no token
			// source.
			var task = Save(Path, null, CancellationToken.None);
			return ErrorSink.TryCatchFile(() => ProgressTracker.Await(task, null, "Saving document")) ? CancelResult.Success : CancelResult.Cancelled;
		}

		/// <summary>
		/// The activity that holds the document asks for the new path and saves.
		/// </summary>
		public CancelResult SaveAs() => SaveRequestAction?.Invoke(this) ?? CancelResult.Cancelled;

		#endregion

		#region Calculation

		/// <summary>
		/// The calculation state is read from the manuscript each time; nothing is cached here.
		/// </summary>
		public bool IsCalculationDirty => ManuscriptData.IsCalculationDirty;

		public bool HasPendingCalculationDirty => ManuscriptData.HasPendingCalculationDirty;

		public bool IsCalculating => ManuscriptData.IsCalculating;

		public event EventHandler? IsCalculationDirtyChanged;

		public event EventHandler? HasPendingCalculationDirtyChanged;

		public event AsyncCompletedEventHandler? CalculationsCompleted;

		public void CancelCalculation() => ManuscriptData.CancelCalculation();

		/// <summary>
		/// Starts a calculation with a fresh context that carries only the cache preference; unlike
		/// CalculateAsync, the snapshot is not returned.
		/// </summary>
		public Task CalculateWithPriorityAsync(CachePreference? cachePreference, CancellationToken cancellationToken)
			=> ManuscriptData.CalculateAsync(new CalculationContext(cachePreference), cancellationToken);

		public Task<CalculationResultSnapshot> CalculateAsync(CalculationContext calculationContext, CancellationToken cancellationToken = default)
			=> ManuscriptData.CalculateAsync(calculationContext, cancellationToken);

		/// <summary>
		/// Where the series of this document are downloaded for; the statistics of the server tell
		/// documents apart by it.
		/// </summary>
		protected virtual EntityDownloadReason GetEntityDownloadReason() => EntityDownloadReason.Document;

		#endregion

		#region Images

		/// <summary>
		/// The analysis rendered on its own, at the size and scale given; null when it has no view.
		/// </summary>
		public BitmapSource? CreateImageForAnalysis(Guid analysisId, IAnalysisInformation analysisInformation, Size size, double scale, bool fillTransparentWithWhite, out IPresentationViewModel? presentation)
		{
			// The out value is cleared first so every early return leaves it defined.
			presentation = null;
			if (analysisInformation == null)
				return null;
			// The renderer builds its own view model for the one analysis; it becomes the out
			// presentation even when no image results.
			var renderer = new ChartRenderer(Resolver, ManuscriptView) { AnalysisId = analysisId };
			presentation = renderer.ViewModel;
			// The scale sets the resolution from 96 dpi and the cast truncates: scale 1 gives 96,
			// scale 1.33 gives 127.68 and so 127.
			var bytes = ImageGenerator.CreateImageAsBytes(presentation, size, fillTransparentWithWhite, (int)(96 * scale));
			if (bytes == null)
				return null;
			// OnLoad decodes the whole stream now, and Freeze makes the bitmap read-only so it can
			// be used from other threads.
			var image = BitmapFrame.Create(new MemoryStream(bytes), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
			image.Freeze();
			return image;
		}

		/// <summary>
		/// Thumbnails are 300 by 240 at 96 dpi with transparent areas filled white.
		/// </summary>
		public BitmapSource? CreateThumbnail(Guid analysisId, IAnalysisInformation analysisInformation, out IPresentationViewModel? presentation)
			=> CreateImageForAnalysis(analysisId, analysisInformation, new Size(300, 240), 1, true, out presentation);

		#endregion

		#region Commands

		/// <summary>
		/// The bars come from the active presentation when it supplies them, otherwise an empty
		/// list, and pass through WrapCommandBars so derived documents can change them.
		/// </summary>
		public IReadOnlyList<ICommandBar> CommandBars
			=> WrapCommandBars((ManuscriptView.ActivePresentationViewModel as ICommandBarSource)?.CommandBars ?? Array.Empty<ICommandBar>());

		protected virtual IReadOnlyList<ICommandBar> WrapCommandBars(IReadOnlyList<ICommandBar> commandBars) => commandBars;

		/// <summary>
		/// Routed commands reach the active presentation before this document's own handlers.
		/// </summary>
		protected override ICommandTarget? ChildCommandTarget => ManuscriptView.ActivePresentationViewModel as ICommandTarget;

		protected virtual bool CanExecuteSendToTwitter(object? arg) => ActivePresentation != null;

		/// <summary>
		/// The dialog controller is resolved from the document's container on each execution.
		/// </summary>
		private void ExecuteSendToTwitter(object? arg) => ErrorSink.TryCatch(() => Resolver.Resolve<ISendToTwitterController>().ShowDialog());

		protected virtual bool CanExecuteSendToLinkedIn(object? arg) => ActivePresentation != null;

		private void ExecuteSendToLinkedIn(object? arg) => ErrorSink.TryCatch(() => Resolver.Resolve<ISendToLinkedInController>().ShowDialog());

		protected virtual bool CanExecuteShare(object? arg) => ActivePresentation != null;

		/// <summary>
		/// Shares the active presentation as an image, titled as the analysis.
		/// </summary>
		private async void ExecuteShare(object? arg)
		{
			// As async void the method has no caller to pass errors to, so every failure,
			// including image creation, is reported here.
			try
			{
				// The null-forgiving access relies on CanExecuteShare having required an active
				// presentation.
				var presentation = ActivePresentation!;
				// The title falls back in order: the selected analysis's description, the
				// presentation title, the document name, then DocumentType.
				var title = ManuscriptView.GetAnalysisDescription(ManuscriptView.SelectedAnalysisId) ?? presentation.PresentationTitle ?? Name ?? DocumentType;
				var data = new DataToShare(title, ManuscriptView.GetAnalysisCommentById(ManuscriptView.SelectedAnalysisId));
				// The image is taken at the presentation's current on-screen size.
				await data.InitFromViewModel(presentation, new Size(presentation.ActualWidth, presentation.ActualHeight), TemporaryFileManager, ImageGenerator).ConfigureAwait(true);
				ShareData.Share(data);
				UsageCounter.Increment($"{DocumentType}.Share");
			}
			catch (Exception ex)
			{
				ErrorSink.ReportError(ex, "Failed to share");
			}
		}

		protected virtual bool CanExecutePrint(object? arg) => ActivePresentation != null;

		private void ExecutePrint(object? arg)
		{
			ErrorSink.TryCatch(() =>
			{
				var dialog = new PrintDialog();
				// Closing the dialog without confirming prints nothing.
				if (dialog.ShowDialog() != true)
					return;
				// The presentation is rendered at the printer's printable area rather than its
				// screen size; a null render prints nothing, and the job is named after the
				// document or its type.
				var rendered = ImageGenerator.Render(ActivePresentation!, new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight));
				if (rendered != null)
					dialog.PrintVisual(rendered.View, Name ?? DocumentType);
			});
		}

		protected virtual bool CanExecuteExport(object? arg) => ManuscriptView.ActivePresentationViewModel is IExportController;

		/// <summary>
		/// The cast matches CanExecuteExport, which requires the active view model to be an
		/// IExportController.
		/// </summary>
		private void ExecuteExport(object? arg) => ErrorSink.TryCatch(() => ((IExportController)ManuscriptView.ActivePresentationViewModel).Export());

		/// <summary>
		/// Style sheets need only some active view model, not specifically a presentation view
		/// model.
		/// </summary>
		protected virtual bool CanExecuteSelectStyleSheet(object? arg) => ManuscriptView.ActivePresentationViewModel != null;

		protected virtual void ExecuteSelectStyleSheet(object? arg) => ErrorSink.TryCatch(() => StyleSheetController.ShowSelectDialog(ManuscriptView));

		/// <summary>
		/// Applying needs a path argument plus whatever selecting needs, including any override of
		/// CanExecuteSelectStyleSheet.
		/// </summary>
		private bool CanExecuteApplyStyleSheet(object? arg) => arg is Mri && CanExecuteSelectStyleSheet(arg);

		/// <summary>
		/// Applies the style sheet at the path (the argument) to the active presentation.
		/// </summary>
		protected virtual void ExecuteApplyStyleSheet(object? arg)
		{
			// The argument is checked again because the method is virtual and can be called
			// without going through CanExecute.
			if (arg is not Mri path)
				return;
			var cts = new CancellationTokenSource();
			// The token source lets the progress tracker cancel the style sheet while it is
			// applied.
			ErrorSink.TryCatch(() => ProgressTracker.Await(StyleSheetController.ApplyStyleSheetFromUri(ManuscriptView, path, cts.Token), cts, "Applying style sheet"));
		}

		#endregion
	}
}
