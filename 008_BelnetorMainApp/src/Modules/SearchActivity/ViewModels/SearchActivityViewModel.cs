/*
 * Runs a search screen. It takes the text from the suggestion box and the active filters, resolves
 * them into an entity list query, or a relative-reference query when the text contains '?', and
 * fills an observable result collection of rows grouped by entity type. Facet suggestions are
 * filled later in the background. SearchAsync owns each run: it cancels the previous token source,
 * clears the results and calls SearchCoreAsync. SearchCoreAsync classifies the filters off the UI
 * thread and hands the raw entities to ProcessSearchResult. The output is dropped if a newer
 * search has since replaced m_searchToken. m_searchBlocker is claimed while filters are changed in
 * code, so HandleFiltersChanged does not start a search for each of those changes.
 */
namespace Belnetor.MainApp.Modules.SearchActivity.ViewModels
{
	using CommunityToolkit.Mvvm.ComponentModel;
	using CommunityToolkit.Mvvm.Input;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Threading.Tasks.Dataflow;
	using System.Windows;
	using System.Windows.Input;
	using ZallaRen;
	using ZallaRen.AccountSettings;
	using ZallaRen.Analytics;
	using ZallaRen.AnalyticsProperties;
	using ZallaRen.Common;
	using ZallaRen.Common.Collections;
	using ZallaRen.Common.Entities;
	using ZallaRen.Common.Extensions;
	using ZallaRen.Common.Logging;
	using ZallaRen.Common.Translations;
	using ZallaRen.Communication;
	using ZallaRen.Communication.Download;
	using ZallaRen.Communication.Entity;
	using ZallaRen.Communication.EntityRestrictions;
	using ZallaRen.Communication.Search;
	using ZallaRen.DataSeries;
	using ZallaRen.EntityList;
	using Prism.Commands;
	using Prism.Events;
	using Telerik.Windows.Controls;
	using Telerik.Windows.Data;
	using ZallaRen.Translations;
	using ZallaRen.UsageStatistics;
	using ZallaRen.Utilities;
	using ZallaRen.Utilities.Async;
	using ZallaRen.WpfClient;
	using ZallaRen.WpfClient.Collections;
	using ZallaRen.WpfClient.Controls;
	using ZallaRen.WpfClient.Documents;
	using ZallaRen.WpfClient.Infrastructure;
	using ZallaRen.WpfClient.Modules.ActionBrowser;
	using ZallaRen.WpfClient.Modules.ClipboardMenu;
	using ZallaRen.WpfClient.Modules.DocumentTemplates;
	using ZallaRen.WpfClient.Modules.EntityBrowser;
	using ZallaRen.WpfClient.Modules.EntityFavorites;
	using ZallaRen.WpfClient.Modules.EntityHighlighting;
	using ZallaRen.WpfClient.Modules.SearchFiltering;
	using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
	using ZallaRen.WpfClient.Modules.SeriesRevisionHistory;
	using ZallaRen.WpfClient.Utilities;
	using ZallaRen.WpfClient.ViewModels;
	using Belnetor.MainApp.Modules.AnalyticsActivity;
	using Belnetor.MainApp.Properties;

	public sealed partial class SearchActivityViewModel : ViewModelBase, IWeakEventListener, ICommandTarget
	{
		private readonly IUsageCounter m_usageCounter;
		private readonly IRelativeReferenceResolver m_relativeReferenceResolver;
		private readonly ILogger m_logger;
		private readonly ITitleGenerator m_titleGenerator;
		private readonly IEventAggregator m_eventAggregator;
		private readonly IErrorSink m_errorSink;
		private readonly IEntityDefinitionCollectionSource m_entitySource;
		private readonly IDictionaryAttributeCollectionSource m_attributeSource;
		private readonly ZallaRen.RecentSearches.IRecentSearchPhraseSettingsManager m_phraseManager;
		private readonly IEntityHighlightManager m_highlightManager;
		private readonly IEditEntityFavoriteController m_entityFavoriteController;
		private readonly IEntityListManager m_entityListManager;
		private readonly IResolver m_resolver;
		private readonly IAvailableMacrosProvider m_availableMacrosProvider;
		private readonly ITimeChartPreviewProvider m_previewProvider;
		private readonly IClipboardAccessor m_clipboard;
		private readonly IModalDialogHost m_dialogHost;
		private readonly IProgressTrackerController m_progressTracker;
		private readonly IAccountRoleSource m_accessProvider;
		private readonly IEntityCatalog m_entityCatalog;
		/// <summary>
		/// Routes the routed commands that arrive through the ICommandTarget members to the
		/// handlers registered in the constructor.
		/// </summary>
		private readonly RoutedCommandHelper m_commandHelper;
		/// <summary>
		/// Wraps m_filterSuggestions for the view; the Category grouping is added on the first read
		/// of FilterSuggestions, not here.
		/// </summary>
		private readonly QueryableCollectionView m_filterSuggestionsView;
		private readonly IDbLanguageAccessor m_dbLanguageAccessor;
		private readonly IEntityRestrictionsDownloader m_entityRestrictions;

		/// <summary>
		/// Wires the commands to their handlers and stores the services. It starts applying the
		/// default filters without awaiting them. It subscribes to filter additions and removals,
		/// to the filters' dirty flag and to the search text, so that SearchCommand's can-execute
		/// state tracks them.
		/// </summary>
		public SearchActivityViewModel(
			ILogger logger,
			ITitleGenerator titleGenerator,
			IEventAggregator eventAggregator,
			IErrorSink errorSink,
			IEntityDefinitionCollectionSource entitySource,
			IDictionaryAttributeCollectionSource attributeSource,
			ISearchActivityViewState searchActivityViewState,
			IColumnSelectionController columnSelector,
			IUsageCounter usageCounter,
			ZallaRen.RecentSearches.IRecentSearchPhraseSettingsManager phraseManager,
			IEntityHighlightManager highlightManager,
			IRelativeReferenceResolver relativeReferenceResolver,
			IEditEntityFavoriteController entityFavoriteController,
			SearchFiltersViewModel filtering,
			ReferencedDocumentProviderViewModel documentReferences,
			IEntityListManager entityListManager,
			IResolver resolver,
			IAvailableMacrosProvider availableMacrosProvider,
			SearchSuggestionViewModel searchSuggestion,
			ITimeChartPreviewProvider previewProvider,
			IClipboardAccessor clipboard,
			IModalDialogHost dialogHost,
			IProgressTrackerController progressTracker,
			AddSeriesWithRevisionsProviderViewModel addSeriesWithRevisionsProvider,
			IAccountRoleSource accessProvider,
			IResetManager resetManager,
			IEntityCatalog entityCatalog,
			IDbLanguageAccessor dbLanguageAccessor,
			IEntityRestrictionsDownloader entityRestrictions)
		{
			this.ExecuteDefaultActionCommand = new DelegateCommand<object>(this.ExecuteDefaultAction);
			this.SearchResultSortedCommand = new DelegateCommand<GridViewSortedEventArgs>(this.HandleSearchResultSorted);
			this.AddFilterCommand = new DelegateCommand<SearchSuggestionValueViewModel>(this.ExecuteAddFilter);

			// CanAddFavorite is static, so its answer depends only on the parameter: a selection
			// holding at least one time series instance.
			this.AddFavoriteCommand = new DelegateCommand<object>(
				this.HandleAddFavorite, SearchActivityViewModel.CanAddFavorite);
			this.FilteringOptionsCommand = new DelegateCommand<object>(this.EvaluateEntityFilteringOptions);
			this.ExcludeFilterCommand = new DelegateCommand<object>((a) => this.IncludeOrExcludeFilter(a, false));
			this.IncludeFilterCommand = new DelegateCommand<object>((a) => this.IncludeOrExcludeFilter(a, true));
			this.CustomCopiedCommand = new DelegateCommand<CustomCopiedEventArgs>(this.ExecuteCustomCopied);
			this.ShowTimeSeriesInformation = new DelegateCommand<IList>(this.ExecuteShowTimeSeriesInformation, this.CanExecuteShowTimeSeriesInformation);
			this.ShowRevisionHistoryCommand = new DelegateCommand<IList>(this.ExecuteShowRevisionHistory, this.CanExecuteShowRevisionHistory);

			this.m_logger = logger;
			this.m_previewProvider = previewProvider;
			this.m_clipboard = clipboard;
			this.m_dialogHost = dialogHost;
			this.m_progressTracker = progressTracker;
			// Both providers get the same selector: the primary name of the first selected time
			// series instance, or null when the selection holds none.
			addSeriesWithRevisionsProvider.Initialize((list) => SearchActivityViewModel.GetSelectedEntityInstanceViewModels(list).FirstOrDefault()?.PrimaryName);
			this.AddSeriesWithRevisionsProvider = addSeriesWithRevisionsProvider;
			this.m_accessProvider = accessProvider;
			this.m_titleGenerator = titleGenerator;
			this.m_eventAggregator = eventAggregator;
			this.m_errorSink = errorSink;
			this.m_entitySource = entitySource;
			this.m_attributeSource = attributeSource;
			this.State = searchActivityViewState;
			this.m_usageCounter = usageCounter;
			this.ColumnSelector = columnSelector;
			this.m_phraseManager = phraseManager;
			this.m_highlightManager = highlightManager;
			this.m_relativeReferenceResolver = relativeReferenceResolver;
			this.m_entityFavoriteController = entityFavoriteController;
			this.m_entityListManager = entityListManager;
			this.m_resolver = resolver;
			this.m_availableMacrosProvider = availableMacrosProvider;
			this.m_entityCatalog = entityCatalog;
			this.SearchSuggestion = searchSuggestion;
			this.Filtering = filtering;
			// Runs in the background; failures are logged instead of thrown. The CollectionChanged
			// subscription comes after this call, so filters this call adds before its first await
			// do not reach HandleFiltersChanged.
			_ = this.Filtering.ApplyDefaultFilters().IgnoreExceptions(logger);
			this.Filtering.Filters.CollectionChanged += this.HandleFiltersChanged;
			// A weak listener: IsSearchDirty changes reach ReceiveWeakEvent, which refreshes
			// SearchCommand, without the filtering view model holding a strong reference to this
			// instance.
			PropertyChangedEventManager.AddListener(filtering, this, nameof(filtering.IsSearchDirty));
			documentReferences.Initialize((list) => SearchActivityViewModel.GetSelectedEntityInstanceViewModels(list).FirstOrDefault()?.PrimaryName);
			this.ReferencedDocuments = documentReferences;

			// CanSearch compares the search text with m_lastSearchQuery, so every text change has
			// to re-evaluate the command.
			PropertyChangedEventManager.AddHandler(this.SearchSuggestion, (o, e) => this.SearchCommand.NotifyCanExecuteChanged(), nameof(this.SearchSuggestion.SearchText));

			this.m_commandHelper = new RoutedCommandHelper();
			this.m_commandHelper.AddHandler(BelnetorCommands.GenerateSearchCodeSample, this.HandleGenerateCodeSample);
			this.m_commandHelper.AddHandler(CommonCommands.OpenTemplate, this.OpenTemplate);
			// On a configuration reload, ReloadConfiguration re-runs the current search when one
			// has already been run.
			resetManager.ReloadConfiguration += this.ReloadConfiguration;
			// m_filterSuggestions comes from a field initializer, so it already exists when the
			// constructor body runs.
			this.m_filterSuggestionsView = new QueryableCollectionView(m_filterSuggestions);
			this.m_dbLanguageAccessor = dbLanguageAccessor;
			this.m_entityRestrictions = entityRestrictions;
			this.CopyTextCommand = new DelegateCommand<object>(this.ExecuteCopyText);
		}

		/// <summary>
		/// Publishes an OpenTemplateEvent that opens the default template for this single entity.
		/// Parameters that are not identifiers, or that have no primary name, are ignored.
		/// </summary>
		private void OpenTemplate(object o)
		{
			if (o is IEntityIdentifier id &&
				id.PrimaryName != null)
			{
				var settings = m_resolver.Resolve<DocumentTemplateSettings>();
				var data = new OpenTemplateData(settings.DefaultTemplate, new[] { id.PrimaryName }, true);
				this.m_eventAggregator.GetEvent<OpenTemplateEvent>().Publish(data);
			}
		}

		/// <summary>
		/// Starts a search when an unpinned filter is added or removed. Pinned filters, Replace,
		/// Move and Reset actions do not start one. Only the first item of NewItems or OldItems is
		/// checked.
		/// </summary>
		private void HandleFiltersChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// While the blocker is claimed, code is changing filters in bulk and its caller
			// decides when to search.
			if (this.m_searchBlocker.IsClaimed)
				return;

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// ExecuteSearch(false) still returns early unless the text changed or the
					// filters are marked dirty.
					if (e.NewItems?[0] is SearchFilterViewModel added &&
						!added.IsPinned)
						this.ExecuteSearch(false);

					break;
				case NotifyCollectionChangedAction.Remove:
					if (e.OldItems?[0] is SearchFilterViewModel removed &&
						!removed.IsPinned)
						this.ExecuteSearch(false);

					break;
			}
		}

		public ICommand CopyTextCommand { get; }

		/// <summary>
		/// Copies the selected rows as a table of translations with Title, Source, Frequency and
		/// Start Date columns, using the current database language. Nothing is copied when the
		/// parameter is not a list, or when the cast yields no row list.
		/// </summary>
		private void ExecuteCopyText(object obj)
		{
			if (obj is not IList list)
				return;

			var items = list.CastToList<EntityGroupViewModel, SearchSuggestionValueViewModel>() as IList<EntityGroupViewModel>;

			var copyString = items is null ? null : ZallaRen.Common.Utilities.StringWithTranslationUtilities.GetTranslationsTable<EntityGroupViewModel>(
				m_dbLanguageAccessor.Language,
				items,
				("Title", vm => vm.TitleWithTranslation),
				("Source", vm => vm.SourceNameWithTranslation),
				("Frequency", vm => vm.FrequencyWithTranslation),
				("Start Date", vm =>
				{
					// The start date is read through the row's indexer under the "StartDate" key;
					// a missing value yields a null cell.
					var startDate = (string?)vm["StartDate"];
					if (startDate is null)
						return null;
					return new StringWithTranslation(startDate);
				}));

			if (copyString is { })
				ClipboardUtilities.SetClipboardDataObject(new DataObject(copyString), this.m_errorSink);
		}

		/// <summary>
		/// A reload only repeats a search that has already run. force bypasses the check for an
		/// unchanged text and unchanged filters, so the same query is sent again.
		/// </summary>
		private void ReloadConfiguration(object o, System.EventArgs e)
		{
			if (this.HasSearched)
			{
				this.ExecuteSearch(force: true);
			}
		}
		public bool CanAddWithRevisions
		{
			get => m_canAddWithRevisions;
			set => this.UpdateProperty(ref m_canAddWithRevisions, value);
		}
		/// <summary>
		/// Resolves a code sample dialog, initializes it from the current filters and search text
		/// under a progress tracker, then shows it.
		/// </summary>
		private void HandleGenerateCodeSample(object arg)
		{
			// Must run on the UI thread, because it shows progress and a dialog.
			TaskUtilities.VerifyAccess();

			// The token source lets the progress tracker cancel the initialization; it is disposed
			// when the method returns.
			using var cancellationTokenSource = new CancellationTokenSource();
			try
			{
				var vm = m_resolver.Resolve<SearchCodeSampleViewModel>();
				var loadingTask = vm.Initialize(this.Filtering, this.SearchSuggestion);
				m_progressTracker.Await(loadingTask,
					cancellationTokenSource,
					"Initializing code sample dialog...");

				this.m_dialogHost.ShowDialog(vm);
			}
			catch (Exception ex)
			{
				// A failure that follows a cancellation through the progress tracker is dropped
				// without a report; any other failure is reported.
				if (cancellationTokenSource.IsCancellationRequested)
					return;

				m_errorSink.ReportError(ex);
			}
		}

		/// <summary>
		/// Receives the weak IsSearchDirty notifications registered in the constructor. Returning
		/// false for other manager types tells the caller the event was not handled here.
		/// </summary>
		public bool ReceiveWeakEvent(System.Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(PropertyChangedEventManager))
			{
				this.SearchCommand.NotifyCanExecuteChanged();
				return true;
			}
			return false;
		}
		public ICommand ShowRevisionHistoryCommand { get; }
		/// <summary>
		/// Enabled only when a parameter is given, the account has the "FeatureRevisions" access,
		/// and at least one selected group row wraps an instance that stores revision history.
		/// </summary>
		private bool CanExecuteShowRevisionHistory(IList commandParameter)
		{
			if (commandParameter == null || !m_accessProvider.HasAccessOrFalse("FeatureRevisions"))
				return false;

			foreach (var item in commandParameter)
			{
				if (item is EntityGroupViewModel vm)
				{
					if (vm.Entity is EntityInstanceThatHasAnInstanceViewModel seriesViewModel
						&& seriesViewModel.StoresRevisionHistory)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Opens the revision history dialog for the first selected group row that has a primary
		/// name; later rows are ignored.
		/// </summary>
		private void ExecuteShowRevisionHistory(IList commandParameter)
		{
			foreach (var item in commandParameter)
			{
				if (item is EntityGroupViewModel vm && vm.Entity.PrimaryName != null)
				{
					var controller = m_resolver.Resolve<ISeriesRevisionHistoryController>();
					controller.ShowDialogForSeries(vm.Entity.PrimaryName, onlyPublished: false);

					break;
				}
			}
		}

		public ICommand ShowTimeSeriesInformation { get; }
		/// <summary>
		/// Enabled when at least one selected item is an identifier of entity type "TimeSeries".
		/// </summary>
		private bool CanExecuteShowTimeSeriesInformation(IList commandParameter)
		{
			if (commandParameter == null)
				return false;

			return commandParameter
				.OfType<IEntityIdentifier>()
				.Where(i => i.EntityType == "TimeSeries")
				.Any();
		}

		/// <summary>
		/// Publishes the primary names of all selected time series in one
		/// ShowSeriesInformationEvent, leaving out items without a name.
		/// </summary>
		private void ExecuteShowTimeSeriesInformation(IList commandParameter)
		{
			if (commandParameter == null ||
			commandParameter.Count < 0)
				return;

			var seriesNames = commandParameter
				.OfType<IEntityIdentifier>()
				.Where(x => x.EntityType == "TimeSeries")
				.Select(x => x.PrimaryName).WhereNotNull();


			this.m_eventAggregator
				.GetEvent<ShowSeriesInformationEvent>()
				.Publish(new ShowSeriesInformationEventPayload(seriesNames));
		}

		public DelegateCommand<object> IncludeFilterCommand { get; }

		public DelegateCommand<object> ExcludeFilterCommand { get; }

		/// <summary>
		/// Adds the quick filter chosen from QuickFilters, as an include or an exclude filter, to
		/// the current filters. IsSearching stays true for the whole call, and the finally block
		/// clears it even when the parameter carries no filter. Errors are caught here because an
		/// async void method has no caller to observe them.
		/// </summary>
		private async void IncludeOrExcludeFilter(object commandParameter, bool including)
		{
			TaskUtilities.VerifyAccess();
			this.IsSearching = true;
			try
			{
				var parameter = commandParameter as ValueDescription<IEntityListDataModel>;
				var applyFilter = parameter?.Value;
				if (applyFilter == null)
				{
					return;
				}
				await this.Filtering.CombineFilter(applyFilter, including);
			}
			catch (Exception e)
			{
				this.m_errorSink.ReportWarning(e, "Unable apply the filter");
			}
			finally
			{
				this.IsSearching = false;
			}
		}

		public ICommand FilteringOptionsCommand { get; }

		public ICommand CustomCopiedCommand { get; }

		/// <summary>
		/// Builds one clipboard expression for each selected row. It groups the selected cells by
		/// row, takes the translated title when the Title column is selected and the primary name
		/// when the "[PrimName]" column is selected. A value whose column was not selected stays
		/// empty: copying only the title cell of a row gives an expression with an empty id. Items
		/// that are not group rows are skipped.
		/// </summary>
		private void ExecuteCustomCopied(CustomCopiedEventArgs args)
		{
			var expressions = new List<ExpressionDescription>();
			foreach (var group in args.Selection.GroupBy(i => i.Item))
			{
				if (group.Key is EntityGroupViewModel row)
				{
					string columnId = string.Empty;
					string rowColumnWithTranslation = string.Empty;

					foreach (var cell in group)
					{
						switch (cell.Column.SortMemberPath)
						{
							case "Title":
								rowColumnWithTranslation = row.TitleWithTranslation.GetTranslation(m_dbLanguageAccessor.Language);
								break;
							case "[PrimName]":
								columnId = row.Entity.PrimaryName ?? string.Empty;
								break;
						}
					}

					expressions.Add(new ExpressionDescription(columnId, rowColumnWithTranslation, false));
				}
			}

			ExpressionCopyHelper.AddExpressions(m_clipboard, expressions, m_errorSink);
		}

		/// <summary>
		/// Loads the quick filter options for the selected time series into m_quickFilters.
		/// </summary>
		private async void EvaluateEntityFilteringOptions(object commandParameter)
		{
			TaskUtilities.VerifyAccess();

			// Cleared first, so options from an earlier selection never remain, even when the
			// method returns early or the lookup fails.
			this.m_quickFilters.Clear();
			if (commandParameter is not IList { Count: > 0 } list)
				return;

			var entities = SearchActivityViewModel.GetSelectedEntityInstanceViewModels(list);
			if (entities.Count == 0)
				return;

			try
			{
				// Each returned pair is a category and a filter. The filter becomes the value of a
				// ValueDescription and the category its description. ConfigureAwait(true) keeps
				// the update of the bound collection on the UI thread.
				var models = await this.Filtering.FindFilterActions(entities.Select(a => (IEntityContent)a.Entity).ToList()).ConfigureAwait(true);
				var descriptions = new List<ValueDescription<IEntityListDataModel>>();
				foreach (var (category, attributeFilter) in models)
				{
					descriptions.Add(ValueDescription.Create(attributeFilter, category, null));
				}
				m_quickFilters.ReplaceAllWith(descriptions);
			}
			catch (Exception e)
			{
				m_errorSink.ReportWarning(e, "Unable to load filter options for selected entities");
			}
		}

		public IReadOnlyCollection<ValueDescription<IEntityListDataModel>> QuickFilters => m_quickFilters;

		public ReferencedDocumentProviderViewModel ReferencedDocuments { get; }

		public SearchFiltersViewModel Filtering { get; }

		private static bool CanAddFavorite(object commandParameter)
		{
			if (commandParameter is not IList { Count: > 0 } list)
				return false;

			var entities = SearchActivityViewModel.GetSelectedEntityInstanceViewModels(list);
			return entities.Count > 0;
		}

		/// <summary>
		/// Unwraps group rows to their Entity and accepts instance view models given directly;
		/// items of any other type become null and are dropped. Only entries of entity type
		/// "TimeSeries" remain, in selection order.
		/// </summary>
		private static List<EntityInstanceThatHasAnInstanceViewModel> GetSelectedEntityInstanceViewModels(IList selected) =>
				selected.OfType<IEntityIdentifier>()
					.Select(entity => entity is EntityGroupViewModel result ? result.Entity as EntityInstanceThatHasAnInstanceViewModel : entity as EntityInstanceThatHasAnInstanceViewModel)
					.WhereNotNull()
					.Where(i => i.EntityType == "TimeSeries")
					.ToList();

		/// <summary>
		/// Opens the favorites dialog for the primary names of the selected time series. The usage
		/// counter is incremented only when there was at least one name to show.
		/// </summary>
		private void HandleAddFavorite(object commandParameter)
		{
			if (commandParameter is not IList { Count: > 0 } selected)
				return;

			var identifiers = SearchActivityViewModel.GetSelectedEntityInstanceViewModels(selected)
				.Select(e => e.PrimaryName)
				.WhereNotNull()
				.ToList();

			if (identifiers.Count == 0)
				return;

			this.m_entityFavoriteController.ShowDialog(identifiers, null, null);
			this.m_usageCounter.Increment("ZallaRen.BrowseList.AddFavorite");
		}

		public ICommand AddFavoriteCommand { get; }

		public ICommand SearchResultSortedCommand { get; }

		/// <summary>
		/// Sorting by highlight relevance needs the highlights before the rows are shown, so the
		/// flag makes the next ProcessSearchResult await AssignHighlights. Sorting by any other
		/// column, or null args or column, allows background assignment again.
		/// </summary>
		private void HandleSearchResultSorted(GridViewSortedEventArgs args)
		{
			bool canAssignHighlightsAsync = true;
			var column = args?.Column;
			if (column != null)
			{
				canAssignHighlightsAsync = column.SortMemberPath != "Entity.HighlightRelevance";
				if (currentReporter != null)
				{
					// The reporter of the current results is told whether the grid sort is
					// descending.
					currentReporter.IsSortedByServer = column.SortingState == SortingState.Descending;
				}
			}
			this.m_canAssignHighlightsAsync = canAssignHighlightsAsync;
		}

		public string? SortMemberPath { get; set; }

		public IColumnSelectionController ColumnSelector { get; }

		/// <summary>
		/// Runs a search requested from elsewhere with the given filters and text. The filters are
		/// set under the blocker so that HandleFiltersChanged does not search with the old text. A
		/// failure to set them stops the call before the text changes. SearchAsync is called
		/// directly, so the unchanged-query check, the clearing of temporary filters and the
		/// empty-query reset in ExecuteSearch are all skipped.
		/// </summary>
		internal async void HandleSearchForEntitySeries(PerformTextSearchPayload payload)
		{
			TaskUtilities.VerifyAccess();
			try
			{
				try
				{
					using (m_searchBlocker.Claim())
					{
						await Filtering.SetFilters(payload.AttributeFilters);
					}
				}
				catch (Exception ex)
				{
					m_errorSink.ReportError(ex, "Failed to set search filter");
					return;
				}

				SearchSuggestion.SearchText = payload.SearchText;
				await SearchAsync().ConfigureAwait(true);
			}
			catch (Exception err)
			{
				this.m_errorSink.ReportError(err, "Failed to search for entity series");
			}
		}


		public ObservableCollection<EntityGroupViewModel> SearchResults => this.m_searchResult;

		/// <summary>
		/// The Category group descriptor is added on the first read; the count check stops later
		/// reads from adding it again.
		/// </summary>
		public QueryableCollectionView FilterSuggestions
		{
			get
			{
				if (this.m_filterSuggestionsView.GroupDescriptors.Count == 0)
				{
					this.m_filterSuggestionsView.GroupDescriptors.Add(new GroupDescriptor()
					{
						Member = nameof(SearchSuggestionValueViewModel.Category),
					});

				}
				return this.m_filterSuggestionsView;
			}
		}

		public ICommand ExecuteDefaultActionCommand { get; }

		public DelegateCommand<SearchSuggestionValueViewModel> AddFilterCommand { get; }

		/// <summary>
		/// Publishes the default action for the identifier, then reports a use to the entity's
		/// usage reporter. Group rows and macro rows report through their wrapped Entity, and
		/// instance view models report themselves. Any other identifier is published, but no use is
		/// reported.
		/// </summary>
		private void ExecuteDefaultAction(object parameter)
		{
			if (parameter is IEntityIdentifier id)
			{
				this.m_eventAggregator.GetEvent<ExecuteDefaultActionEvent>().Publish(new(new[] { id }));
				var entity = id switch
				{
					EntityGroupViewModel group => group.Entity,
					MacroDefinitionViewModel macro => macro.Entity,
					EntityInstanceViewModel entityVm => entityVm,
					_ => null
				};
				entity?.UsageReporter?.ReportUse(entity.Yield());
			}
		}

		/// <summary>
		/// IsFetchingFacets is raised together with IsSearching, because its getter combines both
		/// flags.
		/// </summary>
		public bool IsSearching
		{
			get => this.m_isSearching;
			set
			{
				if (this.m_isSearching != value)
				{
					this.m_isSearching = value;
					this.OnPropertyChanged(nameof(IsSearching));
					this.OnPropertyChanged(nameof(IsFetchingFacets));
				}
			}
		}

		/// <summary>
		/// Reads true while a search or a facet fetch runs; setting it to false during a search
		/// still reads true until IsSearching clears.
		/// </summary>
		public bool IsFetchingFacets
		{
			get => this.m_isFetchingFacets || this.m_isSearching;
			set => this.UpdateProperty(ref this.m_isFetchingFacets, value);
		}

		public bool IsSearchResultFocused
		{
			get => this.m_isSearchResultFocused;
			set => this.UpdateProperty(ref this.m_isSearchResultFocused, value);
		}

		public bool IsSearchResultTruncated
		{
			get => this.m_isSearchResultTruncated;
			private set => this.UpdateProperty(ref this.m_isSearchResultTruncated, value);
		}

		public bool IsAnyExpanded
		{
			get => this.m_isAnyExpanded;
			set => this.UpdateProperty(ref this.m_isAnyExpanded, value);
		}

		public ISearchActivityViewState State { get; }

		/// <summary>
		/// The toolkit generates SearchCommand from this method, with CanSearch as its can-execute
		/// check.
		/// </summary>
		[RelayCommand(CanExecute = nameof(CanSearch))]
		private void Search()
		{
			this.ExecuteSearch(force: false);
		}

		/// <summary>
		/// True when the text differs from the last executed query or the filters are marked dirty.
		/// For example, after a search for "oil", typing "oil" again keeps the command disabled
		/// unless a filter changed.
		/// </summary>
		private bool CanSearch()
		{
			return this.m_lastSearchQuery != this.SearchSuggestion.SearchText || this.Filtering.IsSearchDirty;
		}

		/// <summary>
		/// Shared entry point for the command, the filter handler, quick filters, refresh and
		/// configuration reload.
		/// </summary>
		private void ExecuteSearch(bool force)
		{
			// Condition is also in CanSearch, but we need it here because this
			// method is also called from other commands and handlers, which bypass
			// the CanExecute check
			if (!force && this.SearchSuggestion.SearchText == this.m_lastSearchQuery && !this.Filtering.IsSearchDirty)
			{
				return;
			}

			this.m_usageCounter.Increment("MainApp.SearchActivity.Search");
			// A new text drops the temporary filters. The blocker keeps their removal from
			// starting nested searches through HandleFiltersChanged.
			if (this.SearchSuggestion.SearchText != this.m_lastSearchQuery)
			{
				using (this.m_searchBlocker.Claim())
				{
					this.Filtering.ClearTemporaryFilters();
				}
			}

			// An empty text with no more than one filter resets the screen to its unsearched state
			// instead of querying.
			if (string.IsNullOrEmpty(this.SearchSuggestion.SearchText) && this.Filtering.Filters.Count <= 1)
			{
				this.m_searchResult.Clear();
				this.m_filterSuggestions.Clear();
				this.HasSearched = false;
				this.IsSearchResultTruncated = false;
				return;
			}

			this.SearchSuggestion.Hide();
			// Runs without awaiting; SearchAsync reports its own errors, and anything left is
			// ignored.
			_ = this.SearchAsync().IgnoreExceptionsAndResult();
		}

		/// <summary>
		/// Adds a filter from a facet suggestion, then searches once. A null Id marks a "not any"
		/// suggestion from GatherSuggestions: the category is set with an empty value list and that
		/// filter is marked as excluded. Otherwise the category is limited to the single Id. Single
		/// throws unless exactly one filter matches the category; that error is caught and
		/// reported. Search runs even after a failure.
		/// </summary>
		private async void ExecuteAddFilter(SearchSuggestionValueViewModel? filter)
		{
			TaskUtilities.VerifyAccess();
			if (filter == null)
				return;

			try
			{
				// Claimed so that the filter changes do not each start a search; the single search
				// follows after the block.
				using (this.m_searchBlocker.Claim())
				{
					if (filter.Id == null)
					{
						this.m_usageCounter.Increment("MainApp.SearchActivity.AddTemporaryFilter." + filter.Category + ".NotAny");
						if (await this.Filtering.SetFilters(new[] { (filter.Category, (IReadOnlyList<string>)Array.Empty<string>()) }).ConfigureAwait(true))
						{
							this.Filtering.Filters.Single(f => f.EntityListViewModel is not null && f.EntityListViewModel.DataModel.Name == filter.Category).IsExclude = true;
						}
					}
					else
					{
						this.m_usageCounter.Increment("MainApp.SearchActivity.AddTemporaryFilter." + filter.Category + ".Include." + filter.Id);
						await this.Filtering.SetFilters(new[] { (filter.Category, (IReadOnlyList<string>)new[] { filter.Id }) }).ConfigureAwait(true);
					}
				}
			}
			catch (Exception err)
			{
				this.m_errorSink.ReportError(err, "Failed to add quick filter. Id: " + filter?.Id + ". Category: " + filter?.Category);
			}

			// A direct call skips the command's CanExecute, but ExecuteSearch applies the same
			// check itself.
			this.Search();
		}

		[RelayCommand(CanExecute = nameof(CanRefreshSearch))]
		private void RefreshSearch()
		{
			this.ExecuteSearch(force: false);
		}

		/// <summary>
		/// Enabled once any search has run. RefreshSearch passes force false, so it returns early
		/// when neither the text nor the filters changed since the last search.
		/// </summary>
		private bool CanRefreshSearch()
		{
			return this.HasSearched;
		}

		/// <summary>
		/// Waits on the UI thread for the facet suggestions and adds those whose category has no
		/// filter yet, keeping IsFetchingFacets true meanwhile.
		/// </summary>
		private async Task FetchSuggestions(Task<IReadOnlyList<SearchSuggestionValueViewModel>> suggestionsTask)
		{
			TaskUtilities.VerifyAccess();
			this.IsFetchingFacets = true;
			try
			{
				var suggestions = await suggestionsTask.ConfigureAwait(true);

				this.m_filterSuggestions.AddRange(suggestions.Where(s => !this.Filtering.IsFilterDefined(s.Category)));
			}
			finally
			{
				this.IsFetchingFacets = false;
			}
		}

		/// <summary>
		/// The toolkit generates HasSearched from this field, and each change refreshes
		/// RefreshSearchCommand.
		/// </summary>
		[ObservableProperty]
		[NotifyCanExecuteChangedFor(nameof(RefreshSearchCommand))]
		private bool m_hasSearched;
		private bool m_isSearching;
		private bool m_isFetchingFacets;
		private bool m_isSearchResultFocused;
		/// <summary>
		/// Set by SearchCoreAsync when a search starts, before any results arrive.
		/// </summary>
		private string m_lastSearchQuery;
		/// <summary>
		/// Token source of the most recent search; comparing references tells a finishing search
		/// whether it is still current.
		/// </summary>
		private CancellationTokenSource? m_searchToken;
		private bool m_isAnyExpanded;
		private bool m_isSearchResultTruncated;
		private readonly MultipleChangeObservableCollection<EntityGroupViewModel> m_searchResult =
				new MultipleChangeObservableCollection<EntityGroupViewModel>();
		private readonly MultipleChangeObservableCollection<SearchSuggestionValueViewModel> m_filterSuggestions =
				new MultipleChangeObservableCollection<SearchSuggestionValueViewModel>();
		private readonly MultipleChangeObservableCollection<ValueDescription<IEntityListDataModel>> m_quickFilters =
				new MultipleChangeObservableCollection<ValueDescription<IEntityListDataModel>>();
		/// <summary>
		/// Claimed around filter changes made in code; HandleFiltersChanged ignores changes while
		/// it is claimed.
		/// </summary>
		private readonly InProgressFlag m_searchBlocker = new InProgressFlag();
		/// <summary>
		/// False only while the results are sorted by highlight relevance; then ProcessSearchResult
		/// waits for highlights.
		/// </summary>
		private bool m_canAssignHighlightsAsync = true;

		/// <summary>
		/// Runs one search and publishes its results on the UI thread.
		/// </summary>
		private async Task SearchAsync()
		{
			TaskUtilities.VerifyAccess();
			var oldToken = this.m_searchToken;
			// Cancels the previous search, so its awaited work can stop, and its results are
			// dropped by the reference check below.
			oldToken?.Cancel();

			var tokenSource = new CancellationTokenSource();
			var cancellationToken = tokenSource.Token;
			try
			{
				this.IsSearching = true;
				this.IsSearchResultTruncated = false;
				this.m_searchToken = tokenSource;

				this.m_phraseManager.AddSearchTerm(this.SearchSuggestion.SearchText);

				// Cleared before querying, so a filter change during the search marks the filters
				// dirty again.
				this.Filtering.IsSearchDirty = false;

				// Old rows and suggestions are removed before awaiting, so results of the previous
				// query are never shown with the new one.
				this.m_searchResult.Clear();
				this.m_filterSuggestions.Clear();

				var result = await this.SearchCoreAsync(cancellationToken).ConfigureAwait(true);
				var models = result.Models;
				var suggestions = result.Categories;

				// A newer search has replaced the token, so these results belong to an outdated
				// query.
				if (!ReferenceEquals(this.m_searchToken, tokenSource))
					return;

				if (models is not null)
					this.m_searchResult.AddRange(models);

				// Suggestions fill in after the rows, without holding up this method.
				if (suggestions is not null)
					_ = FetchSuggestions(suggestions).IgnoreExceptionsAndResult();

				this.IsSearchResultTruncated = result.IsTruncated;

				this.IsSearchResultFocused = true;
			}
			catch (ArgumentException err)
			{
				// Errors from superseded or cancelled searches are dropped; user errors are always
				// reported.
				if (!ReferenceEquals(this.m_searchToken, tokenSource) || tokenSource.IsCancellationRequested)
					return;

				this.m_errorSink.ReportUserError(err, "Search failed.");
			}
			catch (UserErrorException err)
			{
				this.m_errorSink.ReportUserError(err, "Search failed.");
			}
			catch (Exception err)
			{
				if (!ReferenceEquals(this.m_searchToken, tokenSource) || tokenSource.IsCancellationRequested)
					return;

				this.m_errorSink.ReportError(err, "Search failed.");
			}
			finally
			{
				// Only the current search clears the busy flag, so a superseded search that ends
				// late does not hide the newer search's progress.
				if (ReferenceEquals(this.m_searchToken, tokenSource))
					this.IsSearching = false;
			}

			// Not reached when the try block returned early, because of a superseded search.
			this.HasSearched = true;
			this.SearchCommand.NotifyCanExecuteChanged();
		}

		/// <summary>
		/// Turns the text and filters into raw results. It records the text as the last query
		/// first. Text containing '?' goes to the relative reference resolver as one extended
		/// expression. Any failure on that path is reported as a user error and yields no results.
		/// </summary>
		private async Task<(IEnumerable<EntityGroupViewModel>? Models, Task<IReadOnlyList<SearchSuggestionValueViewModel>>? Categories, bool IsTruncated)> SearchCoreAsync(CancellationToken cancellationToken)
		{
			TaskUtilities.VerifyAccess();
			var query = this.SearchSuggestion.SearchText;
			this.m_lastSearchQuery = query;

			if (query != null && query.Contains('?'))
			{
				try
				{
					var table = await this.m_relativeReferenceResolver.ResolveRelativeSearch(
						new[] {
							(
								new ItemIdentifier(query, null),
								null as IDictionary<string, string>
							),
						},
						CachePreference.DownloadIfExpired,
						false,
						null,
						SearchMode.ExtendedExpression,
						null,
						cancellationToken: cancellationToken).ConfigureAwait(false);

					var tableResult = table.Single();
					if (!tableResult.Result(out var tableData, out var exception))
					{
						this.m_errorSink.ReportUserError(exception);
						return (null, null, false);
					}

					return await this.ProcessSearchResult(tableData.Results, tableData.Suggestions, tableData.IsTruncated, null, cancellationToken).ConfigureAwait(false);
				}
				catch (Exception ex)
				{
					this.m_errorSink.ReportUserError(ex);
					return (null, null, false);
				}
			}

			var lists = new List<(IEntityList, bool included)>();
			var types = new List<string>();
			var providedLists = this.Filtering.GetEntityLists().ToList();

			// Moves the rest of the method onto the thread pool; the filter lists are read before
			// this point, while still on the UI thread.
			await TaskScheduler.Default;

			IEntityList? seriesList = null;
			var discontinuedStateIncluded = false;
			bool? typesIncluded = null;
			// Entity state lists set the discontinued flag, and the last such list wins. Entity
			// type lists add type names, and all of them must share the same include or exclude
			// mode. Attribute value lists become criteria. Any other list is a list of series and
			// stands as the whole query: it is allowed only as an included list, with no text and
			// no earlier attribute list. For example, including type A and excluding type B
			// throws.
			foreach (var (list, included) in providedLists)
			{
				if (list.EntityType == "EntityState")
				{
					discontinuedStateIncluded = await this.GetDiscontinuedStateValue(list, included, cancellationToken).ConfigureAwait(false);
				}
				else if (list.EntityType == "EntityType")
				{
					if (typesIncluded.HasValue && included != typesIncluded.Value)
						throw new ZallaRen.Common.UserErrorException("You cannot have both included and excluded entity types");

					typesIncluded = included;

					types.AddRange(await this.GetEntityTypes(list, cancellationToken).ConfigureAwait(false));
				}
				else if (list is IAttributeValueList)
				{
					if (seriesList != null)
						throw new ZallaRen.Common.UserErrorException("Lists of series cannot be combined with other filters or search queries");

					lists.Add((list, included));
				}
				else if (lists.Count > 0 || !string.IsNullOrWhiteSpace(query))
					throw new ZallaRen.Common.UserErrorException("Lists of series cannot be combined with other filters or search queries");
				else if (!included)
					throw new ZallaRen.Common.UserErrorException("Lists of series cannot be excluded");
				else
					seriesList = list;
			}

			// Without a list of series, the query combines the types, their mode (include when no
			// type list was given), the text, the attribute criteria and the discontinued flag.
			seriesList ??= new SearchEntityList(types, typesIncluded ?? true, query, null, null, lists, discontinuedStateIncluded)
			{
				Resolver = this.m_resolver,
			};

			var search = await this.m_entityListManager.ResolveEntityList(seriesList, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false);
			return await ProcessSearchResult(search.entities, search.suggestions, search.isTruncated, search.searchResultUsageReporter, cancellationToken).ConfigureAwait(false);

		}

		/// <summary>
		/// Returns the filter's include flag when any selected state is other than Active,
		/// otherwise false. A filter with Active and another state included gives true, and one
		/// with only Active gives false.
		/// </summary>
		private async Task<bool> GetDiscontinuedStateValue(IEntityList list, bool included, CancellationToken cancellationToken)
		{
			var values = await this.m_entityListManager.ResolveAttributeValueList(list, cancellationToken).ConfigureAwait(false);
			foreach (var v in values.Item1)
			{
				if ((EntityState)v.Value != EntityState.Active)
					return included;
			}
			return false;
		}

		/// <summary>
		/// Returns the selected values of an entity type list as type names.
		/// </summary>
		private async Task<IEnumerable<string>> GetEntityTypes(IEntityList list, CancellationToken cancellationToken)
		{
			var values = await this.m_entityListManager.ResolveAttributeValueList(list, cancellationToken).ConfigureAwait(false);

			return values.Item1.Select(v => (string)v.Value);
		}

		/// <summary>
		/// Builds the rows for each entity type. It looks up the type definition, and an unknown
		/// type throws, which SearchAsync reports. It fetches common and unique titles and appends
		/// the common title to the type description: "Series" with common title "Oil" becomes
		/// "Series (Oil)". Each entity becomes an instance view model wrapped in a group row.
		/// SearchListPosition counts from 0 again within each type group.
		/// </summary>
		private async Task<(IEnumerable<EntityGroupViewModel>? Models, Task<IReadOnlyList<SearchSuggestionValueViewModel>>? Categories, bool IsTruncated)> ProcessSearchResult(
			IReadOnlyList<IEntity> entities,
			IReadOnlyList<SearchSuggestion>? suggestions,
			bool isTruncated,
			ISearchResultUsageReporter? reporter,
			CancellationToken cancellationToken)
		{
			var models = new List<EntityGroupViewModel>();
			var instances = new List<EntityInstanceThatHasAnInstanceViewModel>();
			// Kept so that HandleSearchResultSorted can update this reporter when the grid is
			// sorted later.
			this.currentReporter = reporter;

			var entityCollection = await this.m_entitySource.EntityDefinitionCollectionAsync.ConfigureAwait(false);
			foreach (var group in entities.GroupBy(entityData => entityData.EntityType))
			{
				cancellationToken.ThrowIfCancellationRequested();

				var entityType = group.Key;
				if (!entityCollection.TryGetValue(group.Key, out var entityDefinition))
					throw new InvalidOperationException("Unknown entity type in search result: '" + group.Key + "'");

				var entityTypeDescription = entityDefinition.Description;
				var groupedEntities = group.AsList();
				var titles = await this.m_titleGenerator.GetCommonAndUniqueTitlesWithTranslationsForEntities(entityType, groupedEntities.Select(entity => entity.MetaAttributes), null, EmptyTitleTreatment.ShowTypeLabel, cancellationToken).ConfigureAwait(false);

				if (!titles.CommonTitle.IsNullOrEmpty())
				{
					entityTypeDescription = entityTypeDescription + " (" + titles.CommonTitle.English + ")";
				}
				var index = 0;
				foreach (var (title, entityData) in titles.UniqueTitles.ZipSafe(groupedEntities))
				{
					var instance = new EntityInstanceThatHasAnInstanceViewModel(
						title,
						entityData,
						isForDisplay: true,
						indentationLevel: 0,
						useEntityIcons: false,
						showToolTip: false,
						showFavoritesIcon: false,
						this.m_attributeSource,
						this.m_titleGenerator,
						this.m_dbLanguageAccessor,
						this.m_entityRestrictions)
					{ Source = EntitySourceInformation.Script, UsageReporter = reporter, SearchListPosition = index++ };

					// Only time series get a chart preview.
					if (entityData.EntityType == "TimeSeries")
					{
						instance.EnablePreview(this.m_previewProvider);
					}

					instances.Add(instance);
					var model = new EntityGroupViewModel(entityType, entityTypeDescription, instance, this.State);
					models.Add(model);
				}
			}

			Task<IReadOnlyList<SearchSuggestionValueViewModel>>? categories;

			// The suggestions are returned as a task that is not awaited, and are empty when the
			// result carries none.
			if (suggestions is not null)
				categories = this.GatherSuggestions(suggestions, cancellationToken);
			else
				categories = Task.FromResult((IReadOnlyList<SearchSuggestionValueViewModel>)Array.Empty<SearchSuggestionValueViewModel>());

			this.m_availableMacrosProvider.LoadAvailableMacros(instances);
			var assignHighlightsTask = this.m_highlightManager.AssignHighlights(instances, cancellationToken);
			// Highlights load in the background, unless the grid is sorted by highlight relevance
			// and needs them first.
			if (this.m_canAssignHighlightsAsync)
				assignHighlightsTask.IgnoreExceptions(this.m_logger);
			else
				await assignHighlightsTask.ConfigureAwait(false);

			return (models, categories, isTruncated);
		}

		/// <summary>
		/// Converts each server suggestion, an attribute with weighted values, into facet entries.
		/// A transform block handles suggestions in parallel, up to the processor count.
		/// EnsureOrdered keeps the output in input order. A single-threaded action block appends
		/// the entries, so the plain list is never written concurrently. Completion, or a fault,
		/// propagates from the transform to the appending block, whose completion is awaited.
		/// </summary>
		private async Task<IReadOnlyList<SearchSuggestionValueViewModel>> GatherSuggestions(IReadOnlyList<SearchSuggestion> suggestions, CancellationToken cancellationToken)
		{
			var dictionaryAttributes = await this.m_attributeSource.AttributeCollectionAsync.ConfigureAwait(false);

			var filterValueTransform = new TransformManyBlock<SearchSuggestion, SearchSuggestionValueViewModel>(
				async suggestion =>
				{
					var searchValues = new List<SearchSuggestionValueViewModel>();
					if (!dictionaryAttributes.TryGetValue(suggestion.Name, out var definition))
						throw new InvalidOperationException("Could not find attribute '" + suggestion.Name + "' for filter");

					var categoryName = definition.DescriptionWithTranslation;
					if (definition.IsEntity)
					{
						// For entity attributes the value names are loaded as entities, and those
						// without data are dropped. Each kept entity carries its original index.
						// For values [X, Y, Z] with Y missing, the titles are read at positions 0
						// and 1, and the weights at the original indexes 0 and 2.
						var entities = await Task.WhenAll(this.m_entityCatalog.LoadEntitiesAsync(suggestion.Values.Select(v => v.Name), cancellationToken: cancellationToken)).ConfigureAwait(false);
						var validEntities = entities.Select((entity, index) => (entity, index)).Where(y => y.entity.Data != null).ToArray();

						var titles = await this.m_titleGenerator.GetCommonAndUniqueTitlesWithTranslationsForEntities(suggestion.Name, validEntities.Select(x => x.entity.Data!.MetaAttributes), null, EmptyTitleTreatment.ShowTypeLabel, cancellationToken).ConfigureAwait(false);
						if (!titles.CommonTitle.IsNullOrEmpty())
						{
							categoryName = categoryName.AppendTranslations(titles.CommonTitle, (s, t) => s + " (" + t + ")");
						}
						for (var index = 0; index < validEntities.Length; index++)
						{
							var vm = validEntities[index];
							var entity = vm.entity;
							var suggestionIndex = vm.index;

							var count = suggestion.Values[suggestionIndex].Weight;
							searchValues.Add(new SearchSuggestionValueViewModel(entity.Data!.PrimaryName, titles.UniqueTitles[index], null, count, suggestion.Name, categoryName, m_dbLanguageAccessor.Language));
						}
					}
					else
					{
						// For other attributes, each value name is looked up and the results are
						// read by the same index; names without a definition (null) are skipped.
						var values = await definition.TryGetValues(suggestion.Values.Select(v => v.Name), cancellationToken).ConfigureAwait(false);
						for (var index = 0; index < suggestion.Values.Count; index++)
						{
							var value = values[index];
							var v = suggestion.Values[index];
							var count = v.Weight;

							if (value != null)
								searchValues.Add(new SearchSuggestionValueViewModel(v.Name, value.DescriptionWithTranslation, value.Comment, count, suggestion.Name, categoryName, m_dbLanguageAccessor.Language));
						}
					}

					// Results that none of the listed values cover get a "not any" entry with a
					// null Id, which ExecuteAddFilter turns into an exclude filter for the
					// category.
					if (suggestion.CountNotCovered > 0)
					{
						var notAnyPrefix = StaticTranslations.Filter.Quick.NotAnyTitlePrefix;

						searchValues.Add(new SearchSuggestionValueViewModel(null, notAnyPrefix.AppendTranslations(categoryName, " "), null, suggestion.CountNotCovered, suggestion.Name, categoryName, m_dbLanguageAccessor.Language));
					}

					return searchValues;
				}, new ExecutionDataflowBlockOptions { EnsureOrdered = true, MaxDegreeOfParallelism = Environment.ProcessorCount, CancellationToken = cancellationToken });

			var categories = new List<SearchSuggestionValueViewModel>();
			var appending = new ActionBlock<SearchSuggestionValueViewModel>(categories.Add, new ExecutionDataflowBlockOptions { EnsureOrdered = true, MaxDegreeOfParallelism = 1, CancellationToken = cancellationToken });
			filterValueTransform.LinkTo(appending, new DataflowLinkOptions { PropagateCompletion = true });

			foreach (var suggestion in suggestions)
				_ = filterValueTransform.Post(suggestion);

			// Completing the transform lets completion flow to the appending block once all posted
			// suggestions are processed.
			filterValueTransform.Complete();
			await appending.Completion.ConfigureAwait(false);

			return categories;
		}


		/// <summary>
		/// The three ICommandTarget members forward to the routed command helper set up in the
		/// constructor.
		/// </summary>
		void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
		{
			this.m_commandHelper.PreviewExecute(e);
		}

		void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
		{
			this.m_commandHelper.Execute(e);
		}

		void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
		{
			this.m_commandHelper.CanExecute(e);
		}
		/// <summary>
		/// Formats the number into a title, e.g. SearchItemNumber 3 gives "Search 3"; the setter
		/// raises both properties, so the title stays in step.
		/// </summary>
		public string SearchName { get => $"Search {m_searchItemNumber}"; }
		public int SearchItemNumber
		{
			get => m_searchItemNumber;
			set
			{
				if (this.m_searchItemNumber != value)
				{
					this.m_searchItemNumber = value;
					this.OnPropertyChanged(nameof(SearchItemNumber));
					this.OnPropertyChanged(nameof(SearchName));
				}
			}
		}

		private int m_searchItemNumber = 1;
		public IList? SelectedEntities { get => m_selectedEntities; set => UpdateProperty(ref m_selectedEntities, value); }
		public SearchSuggestionViewModel SearchSuggestion { get; }
		public AddSeriesWithRevisionsProviderViewModel AddSeriesWithRevisionsProvider { get; }
		private bool m_canAddWithRevisions;
		private IList? m_selectedEntities;
		/// <summary>
		/// Usage reporter of the current result set, replaced by each ProcessSearchResult call and
		/// null for relative reference searches.
		/// </summary>
		private ISearchResultUsageReporter? currentReporter;
	}
}
