/*
 * Hosts a template document that shows either a binder or the manuscript it embeds. ShowBinder
 * switches between the two: while it is true, sharing, printing and export are disabled, command
 * bars are empty and style sheets go only to analyses that support them. Open reads the binder
 * XML, loads its first embedded document into the manuscript data and applies the default style
 * sheet. Undo and redo go through the undo manager, and a separate command opens the region change
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using Unity;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public sealed partial class TemplateBinderDocument : DataDocumentBase, ICalculationTarget
{
	public const string DocumentTypeName = nameof(TemplateBinderDocument);

	private readonly IUndoManager m_undoManager;

   /// <summary>
   /// Starts with Collapsed visibility; the property has no setter.
   /// </summary>
   public TemplateDocumentChangeState DocumentChangeState { get; } = new(Visibility.Collapsed);

	/// <summary>
	/// The toolkit generates a ShowBinder property from this field; starting at true means the
	/// binder is shown first.
	/// </summary>
	[ObservableProperty]
	private bool showBinder = true;

	/// <summary>
	/// Many CanExecute overrides read ShowBinder, so WPF is told to query command states again.
	/// </summary>
	partial void OnShowBinderChanged(bool value)
	{
		CommandManager.InvalidateRequerySuggested();
	}

	/// <summary>
	/// WrapCommandBars depends on ShowBinder, so the command bar service is asked to refresh.
	/// </summary>
	partial void OnShowBinderChanged(bool oldValue, bool newValue)
	{
		CommandBarService.NotifyRefresh();
	}

	public TemplateBinderDocument(IUnityContainer container,
								  BinderViewModel binderViewModel,
			  IUndoManager undoManager,
			ManuscriptDataModel manuscriptDataModel,
			IManuscriptViewModel manuscriptViewModel,
			ICommandBarService commandBarService,
			IUsageCounter usageCounter,
			ILogger logger,
			IErrorSink errorSink,
			IStorageRepository storageRepository,
			IProgressTrackerController progressTrackerController,
			IStyleSheetController styleSheetController,
			ITemporaryFileManager temporaryFileManager,
			IShareData shareData,
			ITemplateCurrentLanguageSetter languageSetter,
			ImageGenerator imageGenerator) : base(container,
			  manuscriptDataModel,
			  manuscriptViewModel,
			  commandBarService,
			  usageCounter,
			  logger,
			  errorSink,
			  storageRepository,
			  progressTrackerController,
			  styleSheetController,
			  temporaryFileManager,
			  shareData,
			  imageGenerator)
	{
		m_undoManager = undoManager;

		manuscriptViewModel.ShowPresentationPropertiesCommandBar = true;

		ManuscriptData.LanguageSetter = languageSetter;

		BinderViewModel = binderViewModel;

		IsPreview = true;

		// Undo and redo go to this document's own undo manager; the region command is registered
		// without a CanExecute check.
		AddHandler(ApplicationCommands.Undo, ExecuteUndo, CanExecuteUndo);
		AddHandler(ApplicationCommands.Redo, ExecuteRedo, CanExecuteRedo);
	   AddHandler(BelnetorCommands.ChangeDocumentKeyMeta, ExecuteChangeDocumentKeyMeta);
   }

	private void ExecuteChangeDocumentKeyMeta(object obj)
	{
		// Any exception from resolving or showing the controller goes to the error sink instead of
		// propagating.
		ErrorSink.TryCatch(() => Resolver.Resolve<ChangeDocumentRegionController>().Show(ManuscriptView));
	}

	private bool CanExecuteRedo(object arg)
	{
		return m_undoManager.HasRedoUnits;
	}

	private void ExecuteRedo(object obj)
	{
		if (m_undoManager.Redoable.FirstOrDefault() is { } redo)
			m_undoManager.RedoTo(redo);
	}

	private bool CanExecuteUndo(object arg)
	{
		return m_undoManager.HasUndoUnits;
	}

	private void ExecuteUndo(object obj)
	{
		if (m_undoManager.Undoable.FirstOrDefault() is { } undo)
			m_undoManager.UndoTo(undo);
	}

	protected override bool CanExecuteSendToTwitter(object? arg)
	{
		// The sharing, print and export overrides all add the same rule: disabled while the binder
		// is shown, otherwise the base decides.
		return !ShowBinder && base.CanExecuteSendToTwitter(arg);
	}

	protected override bool CanExecuteSendToLinkedIn(object? arg)
	{
		return !ShowBinder && base.CanExecuteSendToLinkedIn(arg);
	}

	protected override bool CanExecutePrint(object? arg)
	{
		return !ShowBinder && base.CanExecutePrint(arg);
	}
	protected override bool CanExecuteExport(object? arg)
	{
		return !ShowBinder && base.CanExecuteExport(arg);
	}

	protected override bool CanExecuteShare(object? obj)
	{
		return !ShowBinder && base.CanExecuteShare(obj);
	}

	protected override bool CanExecuteSelectStyleSheet(object? arg)
	{
		// Reversed rule: while the binder is shown, style sheets can always be selected; otherwise
		// the base decides.
		return ShowBinder || base.CanExecuteSelectStyleSheet(arg);
	}

	protected override void ExecuteSelectStyleSheet(object? obj)
	{
		if (StyleSheetController.ShowSelectDialog()?.Path is { } styleSheet)
			ExecuteApplyStyleSheet(styleSheet);
	}

	protected override void ExecuteApplyStyleSheet(object? obj)
	{
		try
		{
			if (ShowBinder)
			{
				// In binder mode only an Mri argument is accepted; anything else returns silently.
				if (obj is not Mri path)
					return;

				// Blocks under the progress tracker until the style sheet loads, with no
				// cancellation.
				var styleSheet = ProgressTracker.Await(StyleSheetController.LoadStyleSheet(path, CancellationToken.None),
																null,
																"Loading style sheet");

				// Walks the whole analysis tree, keeps analyses whose name the controller supports
				// and collects their non-null ids, so unsupported analyses keep their styling.
				var supportedAnalyses = ManuscriptView.AnalysisTree.SelectRecursive(t => t.Children)
											.Where(v => StyleSheetController.SupportsStyleSheet(
															v.AnalysisInformation.AnalysisName))
											.Select(v => v.AnalysisId)
											.WhereNotNull()
											.AsReadOnlyCollection();

				ManuscriptView.ApplyAnalysisStyleSheet(styleSheet, supportedAnalyses);
			}
			else
				base.ExecuteApplyStyleSheet(obj);
		}
		catch (Exception ex)
		{
			// Failures in either mode, including a failed load, are reported instead of thrown.
			ErrorSink.ReportError(ex, "Failed to apply style sheet");
		}
	}

	public async Task Open(XContainer element)
	{
		TaskUtilities.VerifyAccess();

		// The binder must be opened first, because its embedded documents are read next.
		BinderViewModel.Open(element);

		// Only the first embedded document is loaded; First throws if the binder has none.
		var (_, binderElement) = BinderViewModel.EmbeddedDocuments.First();

		// Fresh load data is resolved from the container, filled from the XML, then handed to the
		// manuscript data.
		var loadData = Resolver.Resolve<ManuscriptDataModel.ManuscriptLoadData>();

		loadData.LoadFromXml(binderElement);

		ManuscriptData.LoadFromData(loadData);

		await ManuscriptView.ApplyDefaultStyleSheet().ConfigureAwait(true);
	}

	public override string DocumentType => DocumentTypeName;

	public BinderViewModel BinderViewModel { get; }

	protected override IReadOnlyList<ICommandBar> WrapCommandBars(IReadOnlyList<ICommandBar> commandBars)
	{
		// In binder mode no command bars are shown; otherwise each bar is wrapped together with
		// the manuscript view.
		return ShowBinder
					? Array.Empty<ICommandBar>()
					: commandBars.Select(bar => new CommandBarViewModel(bar, ManuscriptView)).ToList();
	}

	protected override EntityDownloadReason GetEntityDownloadReason()
	{
		return EntityDownloadReason.TemplateEditor;
	}
}
