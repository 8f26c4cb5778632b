/*
 * Lets the user change the series type of the series used in a manuscript. Initialize must run
 * first. It loads an entity for each used series name, files failed or unmatched series under
 * UnmatchedSeries, applies the saved per-series state to the matched ones, and watches their
 * ShouldChange and SelectedRegionKey properties. Each such change rebuilds the option tree under
 * Root from the RegionKey values shared by every series marked to change. CommitChanges runs one
 * TimeSeries search per changed series and maps its names to the primary name found. The base then
 * stores those replacements in the view saved by Initialize. Every entry point checks that it is
 * running on the UI thread.
 */
using ZallaRen.AnalyticsProperties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Collections;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public sealed class ChangeDocumentSeriesTypeViewModel : BaseChangeKeyMetaViewModel<ChangeDocumentSeriesTypeViewModel>,
        IWeakEventListener
    {
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly IErrorSink m_errorSink;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly IEntityDefinitionCollectionSource m_definitionCollection;
        private readonly ISearchResultLoader m_searchResultLoader;
        /// <summary>
        /// Assigned only by Initialize(manuscript, view). CommitChanges stores its replacements
        /// through it, so it stays null until that call.
        /// </summary>
        private IManuscriptViewModel m_view;
        /// <summary>
        /// The single top node of the option tree. Its children are replaced on every refresh, and
        /// its Name shows either the selected type's description or a prompt.
        /// </summary>
        [NotNull] public KeyMetaViewModel Root { get; } = new KeyMetaViewModel(String.Empty, Array.Empty<string>(), null, 1);

        /// <summary>
        /// After each refresh this holds only Root. It is exposed to the view as KeyMetadata.
        /// </summary>
        private readonly MultipleChangeObservableCollection<KeyMetaViewModel>
            m_keyMetadata = new MultipleChangeObservableCollection<KeyMetaViewModel>();

        public ChangeDocumentSeriesTypeViewModel(IDialogView<ChangeDocumentSeriesTypeViewModel> view,
            ISettingsRepository settingsRepository, IEntityCatalog entityCatalog,
            IEntityDefinitionCollectionSource definitionCollection,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            ISearchResultLoader searchResultLoader, IForeground foreground, IErrorSink errorSink,
            ITitleGenerator titleGenerator, IShowHelpTopic showHelp) : base(view, settingsRepository, entityCatalog, titleGenerator,
            foreground, nameof(ChangeDocumentRegionViewModel), showHelp, "changeseriestypedialog")
        {
            m_searchResultLoader = searchResultLoader;
            m_definitionCollection = definitionCollection;
            m_entityCatalog = entityCatalog;
            m_errorSink = errorSink;
            m_attributeCollectionSource = attributeCollectionSource;
            view.Model = this;
            SelectKeyCommand = new DelegateCommand<object>(HandleKeyMetaSelected);
        }

        /// <summary>
        /// A null parameter leaves the current selection as it is; any other object becomes
        /// SelectedKey.
        /// </summary>
        private void HandleKeyMetaSelected(object commandParameter)
        {
            if (commandParameter == null)
            {
                return;
            }

            SelectedKey = commandParameter;
        }

        [NotNull]
        public System.Windows.Input.ICommand SelectKeyCommand { get; }

        /// <summary>
        /// Only whole-manuscript initialization is supported, so this per-series overload always
        /// throws.
        /// </summary>
        public override void Initialize(IManuscriptViewModel view, IReadOnlyCollection<(string, string)> seriesIds, bool duplicateSeries)
        {
            throw new NotSupportedException("SeriesType change is not supported for specific series.");
        }

        /// <summary>
        /// Because the method is async void, an exception that escaped it would be rethrown on the
        /// UI context. Cancellation is therefore swallowed, and other errors go to the error sink.
        /// Nothing happens while no key is selected.
        /// </summary>
        protected override async void CommitChanges(bool updateView)
        {
            TaskUtilities.VerifyAccess();
            object selectedValue = SelectedKey;
            if (selectedValue == null)
            {
                return;
            }

            // Region resolves each series' own selected key, and RegionKey resolves the option
            // chosen in the dialog.
            var attributeCollection = m_attributeCollectionSource.AttributeCollection;
            var baseDefinition = attributeCollection["Region"];
            var optionDefinition = attributeCollection["RegionKey"];

            try
            {
                IsBusy = true;
                var replacements = await LoadPrimaryNameReplacements(updateView, optionDefinition, baseDefinition, selectedValue).ConfigureAwait(true);
                ISeriesListReplacementDefinition definition = new ReplacementDefinition("Changed document series type", replacements, null, false);
                await StoreMatchedSeriesInDocument(m_view, definition).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                if (!ex.IsOperationCanceled())
                {
                    m_errorSink.ReportError(ex);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds one search per series marked to change, runs them all, and maps the series name
        /// and aliases to the primary name of the first hit. A series whose keys cannot be resolved
        /// gets no query.
        /// </summary>
        private async Task<Dictionary<string, string>> LoadPrimaryNameReplacements(bool updateView,
            DictionaryAttributeDefinition optionDefinition, DictionaryAttributeDefinition baseDefinition, object selectedValue)
        {
            var sourceSeries = MatchedSeries.Where(a => a.ShouldChange).ToArray();
            var queries = new List<SearchQuery>();
            // Kept parallel to queries, so the n-th search result can be matched back to its
            // series by position.
            var queriedSeries = new List<ChangeDocumentSeriesDefinition>();
            foreach (var series in sourceSeries)
            {
                var regionKeyValue = series.SelectedRegionKey;
                var regionKey = await baseDefinition.TryGetValue(regionKeyValue).ConfigureAwait(true);
                if (regionKey == null)
                {
                    continue;
                }
                
                var regionIdValue = selectedValue;
                // The same selected value is resolved again for every series. If it cannot be
                // resolved, every series is skipped and the map comes back empty.
                var regionId = await optionDefinition.TryGetValue(regionIdValue).ConfigureAwait(true);
                if (regionId == null)
                {
                    continue;
                }
                var definitionCollection = await m_definitionCollection.EntityDefinitionCollectionAsync.ConfigureAwait(true);
                var set = new QuerySet(definitionCollection["TimeSeries"]);
                // The series' region value and the selected key value go in as two separate
                // single-value entries.
                set.IncludedAttributeValues.Add(new[] { regionKey});
                set.IncludedAttributeValues.Add(new[] { regionId });
                var query = new SearchQuery();
                query.Sets.Add(set);
                queries.Add(query);
                queriedSeries.Add(series);
            }

            var results = Task.WhenAll(
                m_searchResultLoader.SearchAsync(queries, CachePreference.DownloadIfExpired)).ConfigureAwait(true);

            var loadedResults = await results;

            int index = 0;
            var track = new List<Tuple<ChangeDocumentSeriesDefinition, IEntity>>();
            var replacements = new Dictionary<string, string>();
            foreach (var resultSet in loadedResults)
            {
                foreach (var result in resultSet)
                {
                    // The running index pairs the results with queriedSeries in the order the
                    // queries were built.
                    var seriesResult = queriedSeries[index++];
                    // A failed search is skipped and its download error is discarded.
                    if (result.Result(out SearchResultCollection collection, out DownloadException _))
                    {
                        if (collection.Count > 0)
                        {
                            // Only the first hit counts, and an empty result adds no replacement.
                            IEntity item = collection.First();

                            var primaryName = item.PrimaryName;
                            // Example: a series named x1 with primary name x1 and alias x2, whose
                            // first hit is y, gives x1→y and x2→y. If the hit is x1 instead, only
                            // x2→x1 is added.
                            if (seriesResult.PrimaryName != primaryName)
                            {
                                replacements[seriesResult.Name] = primaryName;
                            }

                            foreach (var alias in seriesResult.Aliases)
                            {

                                if (alias != primaryName)
                                {
                                    replacements[alias] = primaryName;
                                }
                            }

                            // The series and its hit are kept only when the view must be updated
                            // from them afterwards.
                            if (updateView)
                            {
                                track.Add(Tuple.Create(seriesResult, item));
                            }
                        }
                    }
                }
            }

            if (updateView)
            {
                UpdateViewFromReplacements(track);
            }

            return replacements;

        }

        /// <summary>
        /// As an async void method it catches its own errors, and finally always clears IsBusy,
        /// even on the early return.
        /// </summary>
        public override async void Initialize(ManuscriptDataModel manuscript, IManuscriptViewModel view)
        {
            TaskUtilities.VerifyAccess();
            IsBusy = true;
            m_view = view ?? throw new ArgumentNullException(nameof(view));
            // This stays null when no series matches. Because the SelectedKey setter ignores null,
            // the prompt text then remains.
            string initialKey = null;

            var attributeCollection = m_attributeCollectionSource.AttributeCollection;
            var baseDefinition = attributeCollection["Region"];
            var optionDefinition = attributeCollection["RegionKey"];

            HashSet<DictionaryAttributeValue> requiredKeys = new HashSet<DictionaryAttributeValue>();
            try
            {
                // The saved state is keyed by primary name. A null lookup leaves every series with
                // its default ShouldChange.
                var lookup = GetInitialSeriesState(view.SeriesTypeSettings);
                var seriesList = await LoadSeriesDefinitions(manuscript,
                    (series, definition) => definition.Initialize(series, baseDefinition, optionDefinition)).ConfigureAwait(true);
                // Null means the manuscript uses no series. LoadSeriesDefinitions has already set
                // ErrorMessage by then.
                if (seriesList == null)
                {
                    return;
                }

                foreach (var series in seriesList)
                {
                    if (series.HasError || !series.IsMatched)
                    {
                        UnmatchedSeries.Add(series);
                        continue;
                    }
                    
                    // PropertyChangedEventManager holds only weak references, so the series do not
                    // keep this view model alive. Their events arrive in ReceiveWeakEvent.
                    PropertyChangedEventManager.AddListener(series, this, nameof(ChangeDocumentSeriesDefinition.ShouldChange));
                    PropertyChangedEventManager.AddListener(series, this, nameof(ChangeDocumentSeriesDefinition.SelectedRegionKey));
                    if (initialKey == null)
                    {
                        // The first matched series' RegionId becomes the initial selection.
                        initialKey = series.RegionId;
                    }

                    foreach (var child in series.RegionKeys)
                    {
                        var value = await baseDefinition.TryGetValue(((ValueDescription<object>)child).Value).ConfigureAwait(true);
                        if (value != null)
                        {
                            requiredKeys.Add(value);
                        }
                    }

                    if (lookup != null)
                    {
                        // An empty saved key marks the series as unchanged. A saved key is applied
                        // only if it is still one of the series' RegionKeys. A series with no
                        // saved entry defaults to being changed.
                        if (lookup.TryGetValue(series.PrimaryName, out var selectedKey))
                        {
                            series.ShouldChange = !String.IsNullOrEmpty(selectedKey);
                            if (series.ShouldChange && series.RegionKeys.Any(a => ((string)a.Value) == selectedKey))
                            {
                                series.SelectedRegionKey = selectedKey;
                            }
                        }
                        else
                        {
                            series.ShouldChange = true;
                        }
                    }

                    MatchedSeries.Add(series);
                }

                // This call is not awaited, so the tree fills in later. It raises a SelectedKey
                // change once it has been rebuilt.
                RefreshKeyMetadata();
                SelectedKey = initialKey;
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Unexpected error while loading data required for series changes");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns one definition per used series name, in the same order. An entity that failed to
        /// load is marked HasError with its download message, and is neither passed to initializer
        /// nor used for the common title. Returns null and sets ErrorMessage when the manuscript
        /// uses no series.
        /// </summary>
        public async Task<ChangeDocumentSeriesDefinition[]> LoadSeriesDefinitions(ManuscriptDataModel manuscript, Action<IEntity, ChangeDocumentSeriesDefinition> initializer)
        {
            TaskUtilities.VerifyAccess();
            var seriesIds = await manuscript.GetUsedSeriesNames(default);
            string[] seriesArray = seriesIds.ToArray();
            if (seriesArray.Length == 0)
            {
                ErrorMessage = "There are no series with relationships in the document";
                return null;
            }

            // Results are paired with seriesArray by position, through index.
            var results = await Task.WhenAll(EntityCatalog.LoadEntitiesAsync(seriesArray, CachePreference.DownloadIfExpired)).ConfigureAwait(true);
            var seriesList = new List<ChangeDocumentSeriesDefinition>();
            var usedList = new List<ChangeDocumentSeriesDefinition>();
            int index = 0;
            foreach (var result in results)
            {
                var series = result.Data;
                var definition = new ChangeDocumentSeriesDefinition(seriesArray[index++], null);

                if (series == null)
                {
                    definition.HasError = true;
                    // "Unknown error" is used only when the failed result carries no download
                    // error.
                    definition.Description = result.DownloadError?.Message ?? "Unknown error";
                }
                else
                {
                    initializer(series, definition);
                    usedList.Add(definition);
                }

                seriesList.Add(definition);
            }

            // CommonTitle is built from the successfully loaded definitions only.
            string title = await UpdateTitles(usedList).ConfigureAwait(true);
            CommonTitle = title;
            return seriesList.ToArray();
        }

        [NotNull]
        public IEnumerable<KeyMetaViewModel> KeyMetadata => m_keyMetadata;

        /// <summary>
        /// Rebuilds the option tree from the options shared by the selected series. Loading errors
        /// are reported to the error sink by this async void method.
        /// </summary>
        private async void RefreshKeyMetadata()
        {
            TaskUtilities.VerifyAccess();
            // Clears the previous message first, so an old error does not stay on screen after a
            // reload.
            ErrorMessage = null;
            try
            {
                var (options, optionsErrorMessage) = await LoadKeyMetaOptions().ConfigureAwait(true);
                ErrorMessage = optionsErrorMessage;
                // Root stays the only item in m_keyMetadata; only its children change.
                Root.Children.Clear();
                Root.Children.AddRange(options);
                m_keyMetadata.Clear();
                m_keyMetadata.Add(Root);
                // Raised so the bound selection is re-evaluated against the new nodes.
                OnPropertyChanged(nameof(SelectedKey));
            }
            catch (Exception ex)
            {
                if (!ex.IsOperationCanceled())
                {
                    m_errorSink.ReportError(ex);
                }
            }
        }

        private object m_selectedKey;

        /// <summary>
        /// Null is ignored, so a selection can never be cleared. The comparison uses object
        /// references, so an equal string held in a different instance still counts as a change.
        /// </summary>
        public object SelectedKey
        {
            get => m_selectedKey;
            set
            {
                if (value == null)
                {
                    return;
                }

                if (value != m_selectedKey)
                {
                    m_selectedKey = value;
                    OnPropertyChanged();
                    EvaluateRootDescription();
                }
            }
        }

        /// <summary>
        /// Called from the SelectedKey setter; it blocks until the description lookup finishes. An
        /// unknown key keeps the prompt text.
        /// </summary>
        private void EvaluateRootDescription()
        {
            var name = "Select series type";
            if (m_selectedKey != null)
            {
                var child = m_attributeCollectionSource.AttributeCollection["RegionKey"].TryGetValue(m_selectedKey).WaitAndGetResult();
                if (child != null)
                {
                    name = child.Description;
                }
            }

            Root.Name = name;
        }

        /// <summary>
        /// Loads the entities named by the SelectedRegionKey of each series marked to change, and
        /// intersects their RegionKey values. For example, {a,b,c} and {b,c,d} give {b,c}. An
        /// entity without that attribute does not narrow the set, and any load failure throws to
        /// RefreshKeyMetadata.
        /// </summary>
        private async Task<(IEnumerable<KeyMetaViewModel>, string)> LoadKeyMetaOptions()
        {
            var attributeCollection = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
            var optionsDefinition = attributeCollection["RegionKey"];

            var seriesIds = MatchedSeries.Where(a => a.ShouldChange).Select(a => a.SelectedRegionKey).Cast<string>();

            var optionResults = Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(seriesIds, CachePreference.DownloadIfExpired)).ConfigureAwait(false);
            var optionList = await optionResults;

            HashSet<object> options = null;
            foreach (var result in optionList)
            {
                if (!result.Result(out var series, out var error))
                {
                    throw error;
                }

                if (series.MetaAttributes.TryGetValues("RegionKey", out var values))
                {
                    if (options == null)
                    {
                        options = new HashSet<object>(values);
                    }
                    else
                    {
                        options.IntersectWith(values);
                    }
                }
            }

            // Null means no series is marked to change or none has the attribute; an empty set
            // means the intersection removed everything.
            if (options == null || options.Count == 0)
            {
                return (Enumerable.Empty<KeyMetaViewModel>(), "There are no series with relationships selected");
            }

            var descriptions = await optionsDefinition.GetValuePresentationText(options).ConfigureAwait(false);
            var pairs = descriptions.ZipSafe(options,
                (description, data) =>
                {
                    // A description is split on commas into a path, so "A,x" becomes ["A","x"].
                    var keys = description.Split(StringUtilities.CommaSeparator, StringSplitOptions.RemoveEmptyEntries);
                    return (description, (Names: keys, Data: data));
                }).ToList();

            string message = null;
            // This can happen only when ZipSafe pairs no descriptions with options.
            if (pairs.Count == 0)
            {
                message = "There are no series types matching all of the relationships";
            }

            var root = new List<KeyMetaViewModel>();
            string lastValue = null;
            // Sorting by description puts entries with the same first segment next to each other.
            // For example, "A,x", "A,y", "B" give a top node A built from ["A","x"], then
            // ["A","y"] added beneath it at level 1, then a top node B.
            foreach (var (Names, Data) in pairs.OrderBy(a => a.description).Select(v => v.Item2))
            {
                var first = Names[0].Trim();
                if (first != lastValue)
                {
                    root.Add(new KeyMetaViewModel(first, Names, Data, 0));
                }
                else
                {
                    var last = root[root.Count - 1];
                    last.AddChildPath(Names, Data, last.Level + 1);
                }

                lastValue = first;
            }

            return (root, message);
        }

        /// <summary>
        /// A ShouldChange or SelectedRegionKey change rebuilds the options unless the base is doing
        /// internal updates. True is returned for every PropertyChangedEventManager event, and
        /// false for any other manager.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                if (!IsDoingInternalUpdates.IsClaimed)
                {
                    RefreshKeyMetadata();
                }

                return true;
            }

            return false;
        }
    }
}
