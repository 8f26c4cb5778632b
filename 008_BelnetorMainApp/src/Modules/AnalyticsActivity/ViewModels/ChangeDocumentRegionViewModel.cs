/*
 * Lets the user move the time series of one analytics document, or of several loaded files, to
 * another region, optionally duplicating series or documents. Initialization collects the series
 * names the documents use, loads their entities and sorts them into MatchedSeries (those with
 * region keys) and UnmatchedSeries, then builds every region those keys reach. Each change to a
 * matched series raises OnChange, which narrows Regions to those matching all chosen keys and
 * keeps SelectedRegion valid. Apply and OK call CommitChanges, which searches for the series
 * carrying the chosen key and target region and stores a replacement definition into every view;
 * in multiple-document mode OK then runs the save task. All loads share the m_cts token,
 * InProgress blocks overlapping commits, and m_isDoingInternalUpdates silences OnChange during
 * updates the code makes itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ZallaRen;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.Translations;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Communication;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Commands;
using Telerik.Windows.Controls;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Modules.AnalyticsActivity.Views;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

/// <summary>
/// View model for the change document region dialog.
/// </summary>
/// <seealso cref="WindowViewModelBase{T,U}" />
public sealed partial class ChangeDocumentRegionViewModel : WindowViewModelBase<IDialogView<ChangeDocumentRegionViewModel>, ChangeDocumentRegionDialogState>
{
	private readonly IEntityCatalog                    m_entityCatalog;
	private readonly ISearchResultLoader               m_searchResultLoader;
	/// <summary>
	/// While claimed, OnChange returns at once, so definition updates made by
	/// UpdateViewFromReplacements do not re-filter Regions or move the selection.
	/// </summary>
	private readonly InProgressFlag                    m_isDoingInternalUpdates = new InProgressFlag();
	private readonly IEntityDefinitionCollectionSource m_definitionCollection;
	private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
	private readonly IErrorSink                        m_errorSink;
	private readonly IRelativeReferenceResolver        m_relativeReferenceResolver;
	private readonly IMacroRegionFilterProvider        m_macroRegionFilterProvider;
	private readonly IDbLanguageAccessor               m_dbLanguageAccessor;
	private readonly RegionsForRegionKeyLoader         m_regionsLoader;
	private readonly ITitleGenerator                   m_titleGenerator;
	private readonly IForeground                       m_foreground;
	/// <summary>
	/// Every region reachable from the matched series' region keys, built once by
	/// InternalInitialize; Regions is the subset currently matching. It stays null when no series
	/// has a region key, and EvaluateAvailableRegions reports that as the error.
	/// </summary>
	private ChangeDocumentRegionDefinition[]           m_allRegions;
	private ChangeDocumentRegionDefinition             m_selectedRegion;
	/// <summary>
	/// One view in single-document mode; in multiple-document mode, the manuscript views of the
	/// AnalyticsDocument files only.
	/// </summary>
	private IEnumerable<IManuscriptViewModel>          m_views;
	private string                                     m_okText           = "OK";
	private string                                     m_applyText        = "Apply";
	private string                                     m_cancelText       = "Close";
	private string?                                    m_commonTitle;
	private string?                                    m_errorMessage;
	private string                                     m_dialogTitle      = "Change region";
	/// <summary>
	/// Set only by the single-document Initialize; passed to the replacement definition and
	/// inverted into Apply's updateView argument.
	/// </summary>
	private bool                                       m_duplicateSeries;
	private bool                                       m_multipleDocumentsMode;
	/// <summary>
	/// Replaced by the caller's source in multiple-document mode. It is cancelled by window closing
	/// and by Close, and its token goes to every load and search. ExecuteOk reads it to avoid
	/// closing twice.
	/// </summary>
	private CancellationTokenSource                    m_cts              = new CancellationTokenSource();
	private MultipleDocumentsChangeRegionDestinationViewModel? m_destinationViewModel;
	/// <summary>
	/// Both this and m_documents are set only in multiple-document mode; CommitChanges saves only
	/// when both are present, and Close disposes the documents.
	/// </summary>
	private Func<IEnumerable<IFileDocument>, MultipleDocumentsChangeRegionDestinationViewModel, Task>? m_saveTask;
	private                 IReadOnlyList<IFileDocument>? m_documents;

	/// <summary>Initializes a new instance of the <see cref="ChangeDocumentRegionViewModel"/> class.</summary>
	/// <param name="view">The view.</param>
	/// <param name="entityCatalog">The entity catalog.</param>
	/// <param name="searchResultLoader">The search result loader.</param>
	/// <param name="definitionCollection">The definition collection.</param>
	/// <param name="attributeCollectionSource">The attribute collection.</param>
	/// <param name="foreground">The foreground.</param>
	/// <param name="titleGenerator">The title generator.</param>
	/// <param name="showHelp">The help showing service.</param>
	/// <param name="relativeReferenceResolver">The relative reference resolver.</param>
	/// <param name="macroRegionFilterProvider">The macro region filter provider.</param>
	/// <param name="dbLanguageAccessor">The DB language accessor.</param>
	/// <param name="regionsLoader">The regions loader.</param>
	public ChangeDocumentRegionViewModel(
		IDialogView<ChangeDocumentRegionViewModel> view,
		IEntityCatalog entityCatalog,
		ISearchResultLoader searchResultLoader,
		IEntityDefinitionCollectionSource definitionCollection,
		IDictionaryAttributeCollectionSource attributeCollectionSource,
		IForeground foreground,
		IErrorSink errorSink,
		ITitleGenerator titleGenerator,
		IShowHelpTopic showHelp,
		IRelativeReferenceResolver relativeReferenceResolver,
		IMacroRegionFilterProvider macroRegionFilterProvider,
		IDbLanguageAccessor dbLanguageAccessor,
		RegionsForRegionKeyLoader regionsLoader
	)
		: base(view, nameof(ChangeDocumentRegionViewModel), showHelp, "changeregiondialog")
	{
		m_errorSink                 = errorSink;
		m_relativeReferenceResolver = relativeReferenceResolver;
		m_macroRegionFilterProvider = macroRegionFilterProvider;
		m_dbLanguageAccessor        = dbLanguageAccessor;
		m_regionsLoader             = regionsLoader;
		m_definitionCollection      = definitionCollection;
		m_entityCatalog             = entityCatalog;
		m_searchResultLoader        = searchResultLoader;
		m_attributeCollectionSource = attributeCollectionSource;
		m_foreground                = foreground;
		m_titleGenerator            = titleGenerator;
		// OK is enabled when nothing holds InProgress and, in duplicate mode, a destination
		// directory is chosen. The directory part is re-checked through the Observe hook added in
		// the DestinationViewModel setter, since ObservesProperty watches only InProgress.
		OkCommand                   = new DelegateCommand<object?>(ExecuteOk, _ => !InProgress.IsClaimed && (DestinationViewModel == null || DestinationViewModel.SelectedDirectory != null)).ObservesProperty(() => InProgress.IsClaimed);
		// Apply does not depend on the destination directory, because in multiple-document mode it
		// never saves.
		ApplyCommand                = new DelegateCommand<object?>(ExecuteApply, _ => !InProgress.IsClaimed).ObservesProperty(() => InProgress.IsClaimed);
		// Closing with false also cancels pending work and disposes any loaded documents.
		CancelCommand               = new DelegateCommand<object?>(_ => Close(false));
		// Closing the window by other means cancels m_cts, so pending loads and searches stop.
		Closing                    += HandleClosing;
		// While initialization or a commit holds the flag, the button reads "Cancel"; otherwise it
		// reads "Close".
		InProgress.PropertyChanged += (o, e) => CancelText = InProgress.IsClaimed ? "Cancel" : "Close";
		view.Model                  = this;
	}

	/// <summary>
	/// Gets the series that have relationships to other regions.
	/// </summary>
	public ObservableCollection<ChangeDocumentSeriesDefinition> MatchedSeries { get; } = new ObservableCollection<ChangeDocumentSeriesDefinition>();

	/// <summary>
	/// Gets the series without relationships to other regions.
	/// </summary>
	public ObservableCollection<ChangeDocumentSeriesDefinition> UnmatchedSeries { get; } = new ObservableCollection<ChangeDocumentSeriesDefinition>();

	/// <summary>
	/// Gets the in progress flag.
	/// </summary>
	public InProgressFlagViewModel InProgress { get; } = new InProgressFlagViewModel();

	/// <summary>
	/// Gets the regions that can be selected.
	/// </summary>
	public ObservableCollection<ChangeDocumentRegionDefinition> Regions { get; } = new ObservableCollection<ChangeDocumentRegionDefinition>();

	private void HandleClosing(object sender, CancelEventArgs e)
	{
		m_cts.Cancel();
	}

	/// <summary>
	/// Gets or sets the dialog title.
	/// </summary>
	public string DialogTitle
	{
		get => m_dialogTitle;
		set => UpdateProperty(ref m_dialogTitle, value);
	}

	/// <summary>
	/// Commits without closing. With duplicateSeries false, updateView is true, so the dialog's
	/// series rows are refreshed from the entities found. In duplicate mode they are not refreshed,
	/// because the document is extended rather than changed.
	/// </summary>
	private async void ExecuteApply(object? obj)
	{
		TaskUtilities.VerifyAccess();
		try
		{
			await CommitChanges(!m_duplicateSeries).ConfigureAwait(true);
		}
		catch (Exception ex)
		{
			// Cancellation is swallowed silently; every other failure goes to the error sink and
			// the dialog stays open.
			if (!ex.IsOperationCanceled())
				m_errorSink.ReportError(ex);
		}
	}

	/// <summary>
	/// Passes updateView false because the dialog closes anyway, and this is what lets
	/// CommitChanges run the save task in multiple-document mode.
	/// </summary>
	private async void ExecuteOk(object? obj)
	{
		TaskUtilities.VerifyAccess();
		try
		{
			await CommitChanges(false).ConfigureAwait(true);
		}
		catch (Exception ex)
		{
			if (!ex.IsOperationCanceled())
				m_errorSink.ReportError(ex);
			// Trace: on an error, Close(false) cancels m_cts, so the Close(true) below is skipped.
			// After a cancellation nothing closes, because the token is already cancelled.
			if (!m_cts.IsCancellationRequested)
				Close(false);
		}

		if (!m_cts.IsCancellationRequested)
			Close(true);
	}

	/// <summary>
	/// Maps series name to the stored value that InternalInitialize compares with each series'
	/// region key values. For duplicate names the first entry wins, e.g. [("A","k1"),("A","k2")]
	/// gives {A: k1}. Null input gives null, which turns off preselection.
	/// </summary>
	private static Dictionary<string, string>? GetInitialSeriesState(IReadOnlyList<(string, string)>? settings)
	{
		if (settings == null)
			return null;

		var state = new Dictionary<string, string>();
		foreach (var (name, region) in settings)
		{
			if (!state.ContainsKey(name))
				state.Add(name, region);
		}

		return state;
	}

	private async Task UpdateViewFromReplacements(IEnumerable<(ChangeDocumentSeriesDefinition, IEntity)> replacements)
	{
		// GetPrimaryNameMap reaches this after ConfigureAwait(false), so execution first returns
		// to the foreground scheduler before touching bound definitions.
		await m_foreground.TaskScheduler;
		using (m_isDoingInternalUpdates.Claim())
			await Task.WhenAll(replacements.Select(v => v.Item1.UpdateFromReplacement(v.Item2))).ConfigureAwait(true);

		// Titles are regenerated after the updates, since the chosen entities change each series'
		// metadata.
		CommonTitle = await UpdateTitles(MatchedSeries.ToArray()).ConfigureAwait(true);
	}

	private async Task<IReadOnlyCollection<ISeriesDuplicationResult>> StoreMatchedSeriesInDocument(IManuscriptViewModel view, SeriesListReplacementDefinition replacementDefinition)
	{
		TaskUtilities.VerifyAccess();
		var map = replacementDefinition.CodeReplacementMap;
		// Adds one pair per matched series: the replacement name from the code map if the series'
		// Name is in it, else its primary name; and the selected region key only when the series
		// should change, else null. Every view receives the same definition object.
		replacementDefinition.Replacements.AddRange(MatchedSeries.Select(s => (map.TryGetValue(s.Name, out var name) ? name : s.PrimaryName, s.ShouldChange ? (string?)s.SelectedRegionKey : null))!);
		return await view.StoreMatchedSeriesInDocument(replacementDefinition).ConfigureAwait(true);
	}

	/// <summary>
	/// The entry point to initialize the dialog in multiple document mode, where we will change the region for multiple documents.  It will optionally duplicate the documents.
	/// </summary>
	/// <param name="getFiles">The task that will get the files to change region in.</param>
	/// <param name="saveTask">The save task.  We need saving as async since we might need to show the save dialog. </param>
	/// <param name="cts">cancellation token.</param>
	/// <param name="destinationViewModel">The destination view model, if empty then the documents will not be duplicated.</param>
	public async void Initialize(
		Task<IReadOnlyList<IFileDocument>> getFiles,
		Func<IEnumerable<IFileDocument>, MultipleDocumentsChangeRegionDestinationViewModel, Task> saveTask,
		CancellationTokenSource cts,
		MultipleDocumentsChangeRegionDestinationViewModel? destinationViewModel = null
	)
	{
		TaskUtilities.VerifyAccess();
		try
		{
			// Adopting the caller's source lets the caller cancel the dialog's loads, and Close
			// cancels the caller's source.
			m_cts = cts;
			// The flag is held for the whole initialization, keeping OK and Apply disabled and the
			// button showing "Cancel".
			using var flag = InProgress.Claim();
			MultipleDocumentsMode = true;
			m_saveTask            = saveTask;
			m_documents           = await getFiles.ConfigureAwait(true);
			// Example: one file named a with a destination gives "Change region and duplicate for
			// document: a"; three files without one give "Change region for multiple documents".
			DialogTitle           = "Change region" + (destinationViewModel != null ? " and duplicate" : "") + (m_documents.Count == 1 ? $" for document: {m_documents.First().Name}" : " for multiple documents");
			if (!m_documents.Any() || m_cts.IsCancellationRequested)
				return;

			// Setting the destination hooks OK's enabled state to its directory selection.
			DestinationViewModel = destinationViewModel;

			if (DestinationViewModel != null)
				await DestinationViewModel.Initialize(m_documents.Select(d => d.Path.FileName).ToList(), default, m_documents.First().Path.ParentPath()).ConfigureAwait(true);

			// Files that are not AnalyticsDocument contribute no series, but they stay in
			// m_documents, so they are still passed to the save task and disposed on Close.
			m_views = m_documents.OfType<AnalyticsDocument>().Select(x => x.ManuscriptView);
			await InternalInitialize();
		}
		catch (Exception ex)
		{
			if (!ex.IsOperationCanceled())
				m_errorSink.ReportError(ex, "Error when initializing change region dialog");
		}
	}

	/// <summary>
	/// The main initialize function when working in a single document mode.
	/// </summary>
	/// <param name="view">The document view.</param>
	/// <param name="seriesIds">Optional seed series ids.</param>
	/// <param name="duplicateSeries">If set, we will only extend the managed list document rather than replace series in it.</param>
	public async void Initialize(IManuscriptViewModel view, IReadOnlyCollection<ChannelEntity>? seriesIds = null, bool duplicateSeries = false)
	{
		TaskUtilities.VerifyAccess();

		try
		{
			using var flag = InProgress.Claim();
			// Stores the flag and, when it is true, relabels the buttons, since committing then
			// adds series instead of replacing them.
			if (m_duplicateSeries = duplicateSeries)
			{
				ApplyText = "Add";
				OkText    = "Add and close";
			}

			m_views = view.Yield();
			await InternalInitialize(seriesIds);
		}
		catch (Exception ex)
		{
			if (!ex.IsOperationCanceled())
				m_errorSink.ReportError(ex, "Error when initializing change region dialog");
		}
	}

	/// <summary>
	/// Loads the series of the documents (or only the given series, each with the channels that
	/// hold it), sorts them into those with a region key and those without, and finds the regions
	/// that their region keys reach.
	/// </summary>
	private async Task InternalInitialize(IReadOnlyCollection<ChannelEntity>? seriesIds = null)
	{
		TaskUtilities.VerifyAccess();
		var attrs      = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(true);
		// Both attribute definitions are fetched by fixed name and are reused for region key
		// lookups, region lookups and descriptions.
		var regionKeys = attrs["RegionKey"];
		var regions    = attrs["Region"];

		// Keyed by series name; the value holds the channel ids using that series, or is null when
		// whole documents are scanned.
		var series = new Dictionary<string, HashSet<string>?>();
		if (seriesIds != null)
		{
			foreach (var s in seriesIds)
			{
				// Entries sharing a primary name merge their channel ids; an entry without a
				// channel id still registers the name with an empty set.
				if (!series.TryGetValue(s.PrimaryName, out var channels))
					series[s.PrimaryName] = channels = new HashSet<string>();
				if (s.AnalysisChannelId != null)
					channels!.Add(s.AnalysisChannelId);
			}
		}
		else
		{
			// Without seed ids, every time series used by any view is taken. TryAdd collapses
			// names repeated across views, with null channels.
			foreach (var view in m_views)
				foreach (var name in await view.GetUsedTimeSeries(EntitySourceFilter.All, m_cts.Token).ConfigureAwait(true))
					series.TryAdd(name, null);
		}

		var settings     = m_views.Select(v => v.RegionChangeSettings).Where(s => s != null).ToList();
		// Settings from all views are flattened into one list; when no view has settings,
		// initialState is null and nothing is preselected.
		var initialState = GetInitialSeriesState(settings.Count == 0 ? null : settings.SelectMany(s => s!).ToList());
		var names        = series.Keys.ToList();
		// One result per name, consumed below by zipping with names in the same order.
		var loaded       = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(names, m_cts.Token)).ConfigureAwait(true);
		MatchedSeries.Clear();
		UnmatchedSeries.Clear();
		foreach (var (name, result) in names.Zip(loaded))
		{
			var definition = new ChangeDocumentSeriesDefinition(name, series[name]);
			if (result.Data is { } entity)
			{
				// The last argument is true when the document names the series differently from
				// the entity's primary name; a difference only in case, e.g. "abc" against "ABC",
				// counts as equal.
				await definition.Initialize(entity, regionKeys, regions, !string.Equals(name, entity.PrimaryName, StringComparison.OrdinalIgnoreCase)).ConfigureAwait(true);
				// A stored key is applied only if it is one of this series' region key values;
				// otherwise the definition keeps its own default.
				if (initialState != null && initialState.TryGetValue(name, out var key) && definition.RegionKeys.Any(k => Equals(k.Value, key)))
					definition.SelectedRegionKey = key;
			}
			else
				definition.HasError = true;

			// Only series with at least one region key are offered for change, and only those are
			// observed through OnChange.
			if (definition.RegionKeys.Count > 0)
			{
				definition.PropertyChanged += OnChange;
				MatchedSeries.Add(definition);
			}
			else
				UnmatchedSeries.Add(definition);
		}

		// The union of the key values of every matched series; each region reached by any of them
		// becomes a candidate.
		var requiredKeys = MatchedSeries.SelectMany(s => s.RegionKeys.Select(k => k.Value)).ToHashSet();
		if (requiredKeys.Count > 0)
		{
			var (common, used) = await FindUsedRegions(requiredKeys, regionKeys, regions).ConfigureAwait(true);
			var all = new List<ChangeDocumentRegionDefinition>();
			foreach (var (value, keys) in used)
			{
				// Region descriptions are presented in the current UI culture.
				var description = await regions.GetValuePresentationStringWithTranslationsWithSourceIndication(value.Value, System.Globalization.CultureInfo.CurrentCulture, null, m_cts.Token).ConfigureAwait(true);
				all.Add(new ChangeDocumentRegionDefinition((string)value.Value, description.Text, keys, m_dbLanguageAccessor));
			}

			m_allRegions             = all.ToArray();
			CommonRegionDescription  = common;
			CommonTitle              = await UpdateTitles(MatchedSeries.ToArray()).ConfigureAwait(true);
		}

		// Forced once so Regions is filled and a region preselected. With no matched series this
		// sets the "no series with relationships" error, because m_allRegions is still null.
		OnChange(this, new PropertyChangedEventArgs(null));
	}

	/// <summary>
	/// Builds region → set of key values reaching it. Example: key k1 loads regions R1 and R2, and
	/// k2 loads R2, giving {R1:{k1}, R2:{k1,k2}}.
	/// </summary>
	private async Task<(string? Common, IReadOnlyCollection<(DictionaryAttributeValue, HashSet<object>)> Regions)> FindUsedRegions(HashSet<object> requiredKeys, DictionaryAttributeDefinition regionKeyDefinition, DictionaryAttributeDefinition regionDefinition)
	{
		var regions      = new Dictionary<RegionKey, HashSet<object>>();
		var regionValues = await regionKeyDefinition.TryGetValues(requiredKeys, m_cts.Token).ConfigureAwait(false);
		foreach (var keyValue in regionValues)
		{
			// Regions for a key are loaded by the key value's server id, not by its value.
			foreach (var key in await m_regionsLoader.Load(keyValue.ServerId.ToString()).ConfigureAwait(false)) {
				if (regions.TryGetValue(key.Region, out var existing))
					existing.Add(keyValue.Value);
				else
					regions[key.Region] = new HashSet<object> { keyValue.Value };
			}
		}

		// The first element of each region's Region sequence is compared; if all agree, that
		// element is looked up and its description returned as the common region.
		var common = regions.Keys.Select(r => r.Region.First()).AllSameOrDefault();
		// Each region is looked up by the last element of its Region sequence to get its attribute
		// value.
		regionValues = await regionDefinition.TryGetValues(regions.Keys.Select(k => k.Region.Last()), m_cts.Token).ConfigureAwait(false);
		string? commonDescription = null;
		if (!common.IsNullOrWhiteSpace())
		{
			var commonRegionKey = (await regionDefinition.TryGetValues(new object[] { common }, m_cts.Token).ConfigureAwait(false)).First();
			commonDescription = commonRegionKey?.Description;
		}

		// Values are paired with the key sets by position, so both follow regions.Keys order;
		// entries whose lookup gave null are dropped.
		return ( 
			commonDescription,
			regionValues.ZipSafe(regions.Values).Where(t => t.Item1 != null).ToList()
		);
	}

	private async Task CommitChanges(bool updateView)
	{
		TaskUtilities.VerifyAccess();
		// TryClaim returns null when the flag is already held, so a second click, or a click
		// during initialization, does nothing.
		using var flag = InProgress.TryClaim();
		if (flag == null)
			return;
		// SelectedRegion is a primary name looked up in Regions, so the region must still be
		// listed here; with no region selected there is nothing to commit, which OkCommand and
		// ApplyCommand do not check.
		var region = m_selectedRegion == null ? null : new ChangeDocumentRegionDefinition(SelectedRegion!, m_selectedRegion.DescriptionWithTranslation, default, m_dbLanguageAccessor);
		if (region != null)
		{
			// Returns the name replacements and the channel ids of replaced series; this also
			// refreshes the rows when updateView is set.
			var (map, names) = await GetPrimaryNameMap(region, updateView).ConfigureAwait(true);

			var cmd = new SeriesListReplacementDefinition($"Changed series region to {region.DescriptionWithTranslation}", map, names, m_duplicateSeries);
			// All views are updated concurrently with the same command.
			await Task.WhenAll(m_views.Select(view => StoreMatchedSeriesInDocument(view, cmd))).ConfigureAwait(true);
			// Re-resolves the name against the current Regions under the internal flag; if the
			// region is no longer listed, the selection becomes null.
			using (m_isDoingInternalUpdates.Claim())
				SelectedRegion = region.PrimaryName;

			// Saving happens only on OK in multiple-document mode. Apply there passes updateView
			// true, because m_duplicateSeries is false, so it never saves.
			if (!updateView && m_documents != null && m_saveTask != null)
			{
				// A pending destination calculation is awaited first, so the save sees its
				// finished state.
				if (DestinationViewModel?.LastCalculation != null)
					await DestinationViewModel.LastCalculation.ConfigureAwait(true);
				await m_saveTask(m_documents, DestinationViewModel!).ConfigureAwait(true);
			}
		}
	}

	/// <summary>
	/// For each series marked to change, searches for TimeSeries carrying both the chosen region
	/// key and the target region, including discontinued series.
	/// </summary>
	private async Task<(Dictionary<string, string>, List<string>?)> GetPrimaryNameMap(ChangeDocumentRegionDefinition region, bool updateView)
	{
		var attrs          = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
		var regionKeys     = attrs["RegionKey"];
		var regions        = attrs["Region"];
		var defs = await m_definitionCollection.EntityDefinitionCollectionAsync.ConfigureAwait(false);
		var timeSeriesDefinition = defs["TimeSeries"];

		var regionId = await regions.TryGetValue(region.PrimaryName, m_cts.Token).ConfigureAwait(false);
		// An unknown target region yields an empty map and an empty, non-null name list, so
		// nothing is replaced.
		if (regionId == null)
			return (new Dictionary<string, string>(), new List<string>());

		var queries = new List<SearchQuery>();
		var definitions = new List<ChangeDocumentSeriesDefinition>();
		foreach (var definition in MatchedSeries.Where(s => s.ShouldChange))
		{
			var regionKey = await regionKeys.TryGetValue(definition.SelectedRegionKey!, m_cts.Token).ConfigureAwait(false);
			// Series whose key cannot be resolved get no query; queries and definitions are added
			// together, so the two lists stay parallel for the zip below.
			if (regionKey!=null)
			{
				var set = new QuerySet(timeSeriesDefinition);
				set.IncludedAttributeValues.Add(new[] { regionKey });
				set.IncludedAttributeValues.Add(new[] { regionId });
				var query = new SearchQuery { IncludeDiscontinuedSeries = true };
				query.Sets.Add(set);
				queries.Add(query);
				definitions.Add(definition);
			}
		}

		var results = await m_searchResultLoader.SearchAsync(queries, CachePreference.DownloadIfExpired, m_cts.Token).ConfigureAwait(false);

		var map = new Dictionary<string, string>();
		var replacements = new List<(ChangeDocumentSeriesDefinition, IEntity)>();
		foreach (var (result, definition) in results.ZipSafe(definitions))
		{
			if (result.Result(out SearchResultCollection selection, out _) && selection.Count > 0)
			{
				//deterministic selection of the right result
				var chosen = selection.Count == 1 ? selection[0] : selection.Select(r => ( r, r.MetaAttributes.TryGetValues("Region", out var value) ? value.Count : int.MaxValue)).OrderBy(v=>v.Item2).First().r;
				var primaryName = definition.UsesAlias ? chosen.AliasOrPrimaryName() : chosen.PrimaryName;
				// A map entry is written only when the name actually changes, keyed by the name
				// the document uses.
				if(definition.PrimaryName != primaryName)
					map[definition.Name] = primaryName;

				replacements.Add((definition, chosen));
			}
		}

		if (updateView)
			await UpdateViewFromReplacements(replacements).ConfigureAwait(false);
		// Null rather than empty when no replaced series has a channel id.
		var names = replacements.SelectMany(r => r.Item1.Channels.Where(x=>!string.IsNullOrEmpty(x))).ToList();
		return (map, names.Count==0?null:names);
	}

	private void OnChange(object sender, PropertyChangedEventArgs e)
	{
		if (m_isDoingInternalUpdates.IsClaimed)
			return;

		// Every change of a matched series re-filters the regions before the selection is checked.
		EvaluateAvailableRegions();
		if (Regions.Any())
		{
			// The current selection is kept while it is still listed; otherwise the first region
			// is taken.
			if (SelectedRegion == null || Regions.FirstOrDefault(r => r.PrimaryName == SelectedRegion) == null)
				SelectedRegion = Regions.FirstOrDefault()?.PrimaryName;
		}
	}

	private void EvaluateAvailableRegions()
	{
		if (m_allRegions == null)
		{
			ErrorMessage = "There are no series with relationships in the document";
			return;
		}

		// The distinct region keys chosen by series marked to change.
		var keys = MatchedSeries.Where(s => s.ShouldChange && s.SelectedRegionKey != null).Select(s => s.SelectedRegionKey!).ToHashSet();
		if (keys.None())
		{
			// Without chosen keys, every known region is added and none removed, so the list only
			// grows. This branch leaves CuratedRegions and RegionSource as they were.
			if (MatchedSeries.Any(a => a.ShouldChange))
			{
				foreach (var item in m_allRegions)
				{
					if (!Regions.Contains(item))
						Regions.Add(item);
				}

				ErrorMessage = Regions.Count == 0 ? "There are no regions matching all of the relationships" : null;
			}
			else
			{
				ErrorMessage = "There are no series with relationships selected";
			}
		}
		else
		{
			// A region stays only if IsMatch accepts the whole key set; otherwise it is removed.
			foreach (var region in m_allRegions!)
			{
				if (region.IsMatch(keys))
				{
					if (!Regions.Contains(region))
						Regions.Add(region);
				}
				else
					Regions.Remove(region);
			}

			Regions.Sort(r => r.DescriptionWithTranslation);
			ErrorMessage  = Regions.Count == 0 ? "There are no regions matching all of the relationships" : null;
			// The view models' Value is the region's primary name, which GetItemFromKey and Search
			// match against.
			CuratedRegions = Regions.Select(r => new AttributeValueViewModel(r.DescriptionWithTranslation, m_dbLanguageAccessor.Language, r.PrimaryName)).ToList();
			RegionSource         = new SearchableRegionsSource(CuratedRegions, Regions);
			OnPropertyChanged(nameof(RegionSource));
			OnPropertyChanged(nameof(CuratedRegions));
		}
	}

	/// <summary>
	/// Returned the result of a successful change region operation if any
	/// </summary>
	public string? SelectedRegion
	{
		get => m_selectedRegion?.PrimaryName;

		// Only names present in Regions can be selected; any other name, or null, clears the
		// selection.
		set => UpdateProperty(ref m_selectedRegion, Regions.FirstOrDefault(r => r.PrimaryName == value!));
	}

	/// <summary>
	/// Gets the regions shown on the left hand side
	/// </summary>
	public IReadOnlyList<AttributeValueViewModel> CuratedRegions { get; private set; } = null!;

	/// <summary>
	/// Gets the source of the right hand list containing search capability
	/// </summary>
	public ISearchableAttributeSource RegionSource { get; private set; } = null!;

	/// <summary>
	/// This is the common title that would be the title of the document if we did the region change.
	/// </summary>
	public string? CommonTitle
	{
		get => m_commonTitle;
		set => UpdateProperty(ref m_commonTitle, value);
	}

	/// <summary>
	/// Text for the OK button.
	/// </summary>
	public string OkText
	{
		get => m_okText;
		set => UpdateProperty(ref m_okText, value);
	}

	/// <summary>
	/// Text for the Apply button.
	/// </summary>
	public string ApplyText
	{
		get => m_applyText;
		set => UpdateProperty(ref m_applyText, value);
	}

	/// <summary>
	/// Text for the Cancel button.
	/// </summary>
	public string CancelText
	{
		get => m_cancelText;
		set => UpdateProperty(ref m_cancelText, value);
	}

	/// <summary>
	/// Do we show the common region description at the top.
	/// </summary>
	public bool ShowCommonRegionDescription => !CommonRegionDescription.IsNullOrWhiteSpace();

	/// <summary>
	/// Gets or sets the common region description.
	/// </summary>
	[NotifyPropertyChangedFor(nameof(ShowCommonRegionDescription))] [ObservableProperty]
	public partial string? CommonRegionDescription { get; set; }

	/// <summary>
	/// Gets whether there is an error.
	/// </summary>
	public bool HasError
	{
		get { return !string.IsNullOrEmpty(ErrorMessage); }
	}

	/// <summary>
	/// Gets whether we are in multiple documents mode.
	/// </summary>
	public bool MultipleDocumentsMode
	{
		get => m_multipleDocumentsMode;
		set => UpdateProperty(ref m_multipleDocumentsMode, value);
	}

	/// <summary>
	/// Gets whether we are in duplicate mode, showing the options to duplicate, etc.
	/// </summary>
	public bool DuplicateMode => DestinationViewModel != null;

	/// <summary>
	/// Gets the view model that determines where the document will be saved, if not null.
	/// </summary>
	public MultipleDocumentsChangeRegionDestinationViewModel? DestinationViewModel
	{
		get => m_destinationViewModel;
		set
		{
			// UpdateProperty returns false when the value is unchanged, so the observer is added
			// only on an actual change.
			if (!UpdateProperty(ref m_destinationViewModel, value))
				return;

			m_destinationViewModel?.Observe(nameof(IMultipleDocumentListDestinationViewModel.SelectedDirectory), OkCommand.RaiseCanExecuteChanged);
			OnPropertyChanged(nameof(DuplicateMode));
		}
	}

	/// <summary>
	/// Gets the error message.
	/// </summary>
	public string? ErrorMessage    
	{
		get => m_errorMessage;
		private set
		{
			// HasError is derived from ErrorMessage, so both notifications are raised together.
			if (value != m_errorMessage)
			{
				m_errorMessage = value;
				OnPropertyChanged("ErrorMessage");
				OnPropertyChanged("HasError");
			}
		}
	}
	/// <summary>
	/// Cancel command.
	/// </summary>
	public DelegateCommand<object?> CancelCommand { get; }

	/// <summary>
	/// OK command.
	/// </summary>
	public DelegateCommand<object?> OkCommand { get; }
	
	/// <summary>
	/// Apply command.
	/// </summary>
	public DelegateCommand<object?> ApplyCommand { get; }

	/// <summary>
	/// Gets the actual window handle.
	/// </summary>
	public Window Window => (Window)View;

	/// <summary>
	/// The view closes first, then pending work is cancelled and any documents loaded in
	/// multiple-document mode are disposed.
	/// </summary>
	private void Close(bool result)
	{
		View.Close(result);
		m_cts.Cancel();
		m_documents?.ForEach(x => x.Dispose());
	}

	private async Task<string?> UpdateTitles(IList<ChangeDocumentSeriesDefinition> series)
	{
		TaskUtilities.VerifyAccess();

		// Titles are generated from each series' Meta as TimeSeries entities.
		var titles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries", series.Select(a => a.Meta), null, default(EmptyTitleTreatment), m_cts.Token).ConfigureAwait(true);
		// Unique titles are assigned positionally as each series' Description; the common title is
		// returned for CommonTitle.
		titles.UniqueTitles.ZipAction(series, (title, inFile) => inFile.Description = title);
		return titles.CommonTitle;
	}

	/// <summary>
	/// Feeds the searchable region list from the view models and region definitions built by
	/// EvaluateAvailableRegions.
	/// </summary>
	private sealed class SearchableRegionsSource : ISearchableAttributeSource
	{
		private readonly IReadOnlyList<AttributeValueViewModel>     m_regionViewModels;
		private readonly IEnumerable<ChangeDocumentRegionDefinition> m_regionModels;

		public SearchableRegionsSource(IReadOnlyList<AttributeValueViewModel> regionViewModels, IEnumerable<ChangeDocumentRegionDefinition> regionModels)
		{
			m_regionViewModels = regionViewModels;
			m_regionModels     = regionModels;
		}

		public Task<AttributeValueViewModel?> GetItemFromKey(string key)
		{
			// Looks up a view model by primary name, its Value being a string.
			return Task.FromResult(m_regionViewModels.FirstOrDefault(r => r.Value is string s && s == key));
		}

		public Task<List<AttributeValueViewModel>> Search(string text, Language language, CancellationToken token)
		{
			// Case-insensitive substring match on the translated description; the result keeps
			// view-model order and includes only models whose Value is a matching primary name.
			var matchingPrimaryNames = m_regionModels.Where(r => r.DescriptionWithTranslation.Contains(text, StringComparison.OrdinalIgnoreCase)).Select(r => r.PrimaryName).ToHashSet<object>();
			return Task.FromResult(m_regionViewModels.Where(a => a.Value != null && matchingPrimaryNames.Contains(a.Value)).ToList());
		}
	}
}
