/*
 * Extends the style-sheet main menu with state for the active document. It follows the document
 * collection's active document and, for data documents, the manuscript view's active presentation.
 * From these it derives the IsChart flag and the Supports* capability flags that menu bindings
 * read. Whenever either source changes, the manuscript-view subscription moves to the new
 * document, the flags are recomputed and announced, and derived classes are told through
 * OnActivePresentationChanged.
 */
using System.ComponentModel;

using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.ChartSize;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Modules.TimeChartCopySpecial;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.AccountSettings;
using ZallaRen.Settings2;

using Belnetor.MainApp.Modules.AnalyticsActivity;


namespace Belnetor.MainApp.Activities;

public abstract class DocumentMainMenuViewModelBase<TView> : MainMenuWithStyleSheetViewModelBase<TView>
{
	protected DocumentMainMenuViewModelBase(
		TView view,
		IRecentFilesService recentFiles,
		IMostRecentlyUsedStyleSheetService styleSheetService,
		IDocumentCollection documentCollection,
		IChartSizeState chartSizeState,
		IMainViewProperties mainViewProperties,
		IActivityManager activityManager,
		ISettingsRepository settingsRepository,
		IAccountRoleSource accountRoleSource,
		ProfileProvider profileProvider,
		IHelpMenus helpMenus,
		TimeChartCopySpecialTemplateProvider copySpecialTemplateProvider)
		: base (
				view,
				recentFiles,
				styleSheetService,
				mainViewProperties,
				documentCollection,
				activityManager,
				settingsRepository,
				accountRoleSource,
				profileProvider,
				helpMenus,
				copySpecialTemplateProvider)
	{
		ChartSizeState = chartSizeState;

		// The field is set directly so that no change notification is raised during construction;
		// the subscription made here is removed when the active document changes.
		m_currentDocument = Documents.ActiveDocument;
		if (m_currentDocument is DataDocumentBase dataDocument)
		{
			if (dataDocument.ManuscriptView is INotifyPropertyChanged manuscriptViewNotifier)
			{
				manuscriptViewNotifier.PropertyChanged += HandleCurrentPresentationChanged;
			}
			RefreshCurrentPresentationState();
		}

		((INotifyPropertyChanged)Documents).PropertyChanged += HandleDocumentCollectionPropertyChanged;
	}

	public IChartSizeState ChartSizeState { get; }

	// Used for styling purposes to identify a chart
	public bool IsChart
	{
		get => m_isChart;
		private set => UpdateProperty(ref m_isChart, value);
	}

	/// <summary>
	/// The capability flags test bits of the value cached by the last
	/// RefreshCurrentPresentationState call.
	/// </summary>
	public bool SupportsCopySpecialWidthFavorites => (m_viewModelCapabilities & AnalysisViewModelCapabilities.CopySpecialWidth) != 0;

	/// <summary>
	/// A chart whose view model has CopySpecialWidth offers width favourites and no size
	/// favourites. A chart without that capability offers size favourites. A non-chart never offers
	/// size favourites.
	/// </summary>
	public bool SupportsCopySpecialSizeFavorites => IsChart && !SupportsCopySpecialWidthFavorites;

	public bool SupportsEditExpression => (m_viewModelCapabilities & AnalysisViewModelCapabilities.EditExpression) != 0;

	public bool SupportsStyleSheet => (m_viewModelCapabilities & AnalysisViewModelCapabilities.StyleSheet) != 0;

	public bool SupportsRuler => (m_viewModelCapabilities & AnalysisViewModelCapabilities.Ruler) != 0;

	public IDocument? CurrentDocument
	{
		get { return m_currentDocument; }
		set { UpdateProperty(ref m_currentDocument, value); }
	}

	/// <summary>
	/// Hook called after the flags are refreshed. It receives the new active presentation view
	/// model, or null when the document is not a data document; the base does nothing.
	/// </summary>
	protected virtual void OnActivePresentationChanged(IAnalysisViewModel? analysisViewModel)
	{
	}

	private void HandleDocumentCollectionPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(IDocumentCollection.ActiveDocument))
		{
			// The handler moves from the old manuscript view to the new one, so only the active
			// document's presentation changes are followed.
			if (m_currentDocument is DataDocumentBase oldDataDocument)
			{
				((INotifyPropertyChanged)oldDataDocument.ManuscriptView).PropertyChanged -= HandleCurrentPresentationChanged;
			}
			CurrentDocument = Documents.ActiveDocument;
			var newDataDocument = m_currentDocument as DataDocumentBase;
			if (newDataDocument is not null)
			{
				((INotifyPropertyChanged)newDataDocument.ManuscriptView).PropertyChanged += HandleCurrentPresentationChanged;
			}
			// Flags are recomputed before the hook runs, so overrides see the new Supports*
			// values.
			RefreshCurrentPresentationState();
			OnActivePresentationChanged(newDataDocument?.ManuscriptView.ActivePresentationViewModel);
		}
	}

	private void HandleCurrentPresentationChanged(object? sender, PropertyChangedEventArgs e)
	{
		// The sender is not checked; the state is read from the current document, whose manuscript
		// view holds the subscription.
		if (e.PropertyName == "ActivePresentationViewModel")
		{
			RefreshCurrentPresentationState();
			OnActivePresentationChanged((m_currentDocument as DataDocumentBase)?.ManuscriptView.ActivePresentationViewModel);
		}
	}

	private void RefreshCurrentPresentationState()
	{
		// A binder document that is showing its binder supports style sheets only.
		if (m_currentDocument is TemplateBinderDocument binder && binder.ShowBinder)
		{
			m_viewModelCapabilities = AnalysisViewModelCapabilities.StyleSheet;
		}
		else
		{
			var viewModel = m_currentDocument as DataDocumentBase;
			var analysisInformation = viewModel?.ManuscriptView.GetAnalysisInformation(viewModel.ManuscriptData.PrimaryAnalysisId);
			// A document counts as a chart when its primary analysis reports the Chart output
			// capability; a missing analysis or a non-data document gives false.
			IsChart = analysisInformation is not null ? (analysisInformation.OutputCapabilities & AnalysisDataCapabilities.Chart) != 0 : false;
			m_viewModelCapabilities = LookupCurrentViewModelCapabilities();
		}

		// All five flags are announced on every refresh, whether or not they changed.
		OnPropertyChanged(nameof(SupportsStyleSheet));
		OnPropertyChanged(nameof(SupportsEditExpression));
		OnPropertyChanged(nameof(SupportsRuler));
		OnPropertyChanged(nameof(SupportsCopySpecialWidthFavorites));
		OnPropertyChanged(nameof(SupportsCopySpecialSizeFavorites));
	}

	private AnalysisViewModelCapabilities LookupCurrentViewModelCapabilities()
	{
		var vm = (m_currentDocument as DataDocumentBase)?.ManuscriptView.ActivePresentationViewModel;
		if (vm is null)
		{
			// With no active presentation there are no capabilities, so every capability-backed
			// flag is false; only SupportsCopySpecialSizeFavorites can still be true, for a chart.
			return 0;
		}

		return vm.Capabilities;
	}

	private IDocument? m_currentDocument;
	private AnalysisViewModelCapabilities m_viewModelCapabilities;
	private bool m_isChart;
}
