/*
 * Turns a search response into the grouped view models that the search list shows, along with
 * suggestion categories, highlights and macros. ProcessAsync splits entities by type and asks the
 * title generator for the attributes shared by the whole type and for each entity's own
 * attributes. PlanItems, FindPartners, FindGroupKey and CountStranded then decide which entities
 * are gathered into subgroups keyed by shared title values. All titles are assembled concurrently
 * and awaited before any view model is built in plan order. Each entity type yields one header
 * group whose items are standalone rows or subgroup headers with indented children. An optional
 * capture builder records every title generator call and its result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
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
using ZallaRen.Translations;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityHighlighting;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
    public sealed class SearchResultProcessor : ISearchResultProcessor
    {
        /// <summary>
        /// Injected collaborators; the title generator, attribute source, language accessor and
        /// restrictions downloader are handed on to every row view model this class creates.
        /// </summary>
        private readonly ILogger m_logger;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IEntityDefinitionCollectionSource m_entitySource;
        private readonly IDictionaryAttributeCollectionSource m_attributeSource;
        private readonly IEntityHighlightManager m_highlightManager;
        private readonly IAvailableMacrosProvider m_availableMacrosProvider;
        private readonly ITimeChartPreviewProvider m_previewProvider;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly IDbLanguageAccessor m_dbLanguageAccessor;
        private readonly IEntityRestrictionsDownloader m_entityRestrictions;

        public SearchResultProcessor(ILogger logger, ITitleGenerator titleGenerator,
            IEntityDefinitionCollectionSource entitySource, IDictionaryAttributeCollectionSource attributeSource,
            IEntityHighlightManager highlightManager,
            IAvailableMacrosProvider availableMacrosProvider, ITimeChartPreviewProvider previewProvider,
            IEntityCatalog entityCatalog, IDbLanguageAccessor dbLanguageAccessor,
            IEntityRestrictionsDownloader entityRestrictions)
        {
            // Stores each dependency as given, with no null check, so a missing one only fails
            // when the member that uses it runs.
            m_logger = logger;
            m_titleGenerator = titleGenerator;
            m_entitySource = entitySource;
            m_attributeSource = attributeSource;
            m_highlightManager = highlightManager;
            m_availableMacrosProvider = availableMacrosProvider;
            m_previewProvider = previewProvider;
            m_entityCatalog = entityCatalog;
            m_dbLanguageAccessor = dbLanguageAccessor;
            m_entityRestrictions = entityRestrictions;
        }

        /// <summary>
        ///     Processes the incoming search result.
        /// </summary>
        /// <param name="result">The result of the request, including the entities and suggestions.</param>
        /// <param name="cancellationToken">A task cancellation token.</param>
        /// <returns>The processing result.</returns>
        public async Task<SearchResultProcessingResult> ProcessAsync(ResolveEntityListResult result,
            SearchResultSource? searchResultSource, SearchResultProcessingOptions options,
            CancellationToken cancellationToken)
        {
            // Same processing with no capture, so none of the title calls are recorded.
            return await ProcessAsync(result, searchResultSource, options, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        ///     Processes the incoming search result while optionally recording the calls to the title facilities
        ///     in the given capture.
        /// </summary>
        public async Task<SearchResultProcessingResult> ProcessAsync(ResolveEntityListResult result,
            SearchResultSource? searchResultSource, SearchResultProcessingOptions options,
            SearchResultCaptureBuilder capture, CancellationToken cancellationToken)
        {
            // Only options is validated; result is dereferenced directly below.
            ArgumentNullExceptionEx.ThrowIfNull(options, nameof(options));

            var entities = result.Entities;
            var suggestions = result.Suggestions;
            var reporter = result.Reporter;
            var state = options.State;
            var groupingMaxLength = options.GroupingMaxLength;

            // Used only by the suggestion gathering near the end, not by the entity processing.
            var calculationContext = new CalculationContext(CachePreference.DownloadIfExpired,
                EntityDownloadReason.FullDescription);

            var models = new List<EntityGroupViewModel>();
            var instances = new List<EntityInstanceThatHasAnInstanceViewModel>();

            // Only the concrete usage reporter receives the source and location; any other
            // reporter is just passed through to the row view models.
            if (reporter is SearchResultUsageReporter searchResultReporter)
            {
                if (searchResultSource.HasValue)
                {
                    searchResultReporter.SearchResultSource = searchResultSource.Value;
                }

                // Read from ambient state at processing time, so it reflects wherever the search
                // is being processed now.
                searchResultReporter.SearchLocationContext = SearchLocationContext.Location.Value;
            }

            var entityCollection = await m_entitySource.EntityDefinitionCollectionAsync.ConfigureAwait(false);

            // Each entity type becomes one header group; GroupBy yields groups in the order each
            // type first appears.
            foreach (var entityGroup in entities.GroupBy(entityData => entityData.EntityType))
            {
                cancellationToken.ThrowIfCancellationRequested();

                var entityType = entityGroup.Key;
                // An unrecognised type aborts the whole processing, discarding groups already
                // built for earlier types.
                if (!entityCollection.TryGetValue(entityType, out var entityDefinition))
                {
                    throw new InvalidOperationException("Unknown entity type in search result: '" + entityType + "'");
                }

                capture?.AddEntityDefinition(entityDefinition);

                var entityTypeDescription = entityDefinition.Description;
                var groupedEntities = entityGroup.AsList();

                // Grouping length and range are passed only when shuffle is enabled; otherwise
                // both are null for this top-level call.
                var titleAttributes = await GetTitleAttributesAsync(entityType, groupedEntities, null,
                    options.IsSearchShuffleEnabled ? groupingMaxLength : null,
                    options.IsSearchShuffleEnabled ? options.GroupingRange : null,
                    capture, cancellationToken).ConfigureAwait(false);

                // Null rather than empty when nothing is shared, which makes
                // GetExcludableAttributeNames and RemoveTitleValues pass their input straight
                // through.
                var commonAttributes =
                    titleAttributes.CommonAttributes.Count > 0
                        ? titleAttributes.CommonAttributes.ToHashSet()
                        : null;

                // PossibleGroups from the title call drive which entities are gathered into
                // subgroups.
                var plannedItems = PlanItems(groupedEntities, titleAttributes);

                // Child attributes for every subgroup are fetched concurrently. Children include
                // entities already claimed by an earlier subgroup, so these still shape the
                // attributes even though they are not shown again.
                await Task.WhenAll(plannedItems.Where(p => p.Children != null)
                    .Select(async p =>
                    {
                        var childEntities = p.Children.Select(c => c.Entity).ToList();
                        // Children are titled without the single-valued shared names, and the
                        // type-wide common values are stripped so the header text is not repeated
                        // in the subgroup.
                        p.ChildAttributes = RemoveTitleValues(
                            await GetTitleAttributesAsync(entityType, childEntities,
                                GetExcludableAttributeNames(commonAttributes, childEntities), groupingMaxLength, null,
                                capture, cancellationToken).ConfigureAwait(false), commonAttributes);
                    }))
                    .ConfigureAwait(false);

                // Adapter so ZipSafe can pair each child tuple with its attribute list.
                Task<StringWithTranslation> AssembleAsync(
                    (IEntity Entity, bool IsShownAsText) child, List<TitleValue> attributes) =>
                    AssembleTitleAsync(child.Entity, attributes, capture, cancellationToken);

                var commonTitleTask = AssembleTitleAsync(null, titleAttributes.CommonAttributes,
                    capture, cancellationToken);

                // Capacity is only a hint; a subgroup adds one task per child, so the list may
                // grow past it.
                var titleTasks = new List<Task>(1 + plannedItems.Count * 2) { commonTitleTask };
                foreach (var p in plannedItems)
                {
                    if (p.Children == null)
                    {
                        // Standalone entity
                        p.Title = AssembleTitleAsync(p.Entity, titleAttributes.UniqueAttributeSets[p.Index],
                            capture, cancellationToken);
                        // Standalone titles use the unique set at the entity's own position, which
                        // PlannedItem.Index keeps.
                        titleTasks.Add(p.Title);
                    }
                    else
                    {
                        // Group - uses the attributes computed for its children
                        var childCommonAndUnique = p.ChildAttributes;
                        p.ChildCommonTitle = AssembleTitleAsync(null, childCommonAndUnique.CommonAttributes,
                            capture, cancellationToken);
                        titleTasks.Add(p.ChildCommonTitle);

                        // Child titles line up with Children by position, and rendering later
                        // relies on that index match.
                        p.ChildTitles = p.Children.ZipSafe(childCommonAndUnique.UniqueAttributeSets, AssembleAsync)
                            .ToList();
                        titleTasks.AddRange(p.ChildTitles);
                    }
                }

                // Waiting on every title first means one failed title faults the call before any
                // view model exists; later awaits only read completed results.
                await Task.WhenAll(titleTasks).ConfigureAwait(false);

                var commonTitle = await commonTitleTask.ConfigureAwait(false);

                // Show group header
                var entityNameWithCommonAttributes = new StringWithTranslation(entityDefinition.Description);

                if (!commonTitle.IsNullOrEmpty())
                {
                    // For example, description "Car" and common title "Red" give "Car | Red". The
                    // English-only string also becomes the description of every row group created
                    // below.
                    entityTypeDescription = entityTypeDescription + " | " + commonTitle.English;
                    entityNameWithCommonAttributes = entityNameWithCommonAttributes.AppendTranslations(commonTitle, " | ");
                }

                // The type header is the indentation-0 row and takes no position in the search
                // list.
                var headerInstance = new EntityInstanceThatHasAnInstanceViewModel(entityNameWithCommonAttributes, null,
                    true, 0, true, true, false, false, m_attributeSource, m_titleGenerator, m_dbLanguageAccessor,
                    m_entityRestrictions)
                {
                    Source = EntitySourceInformation.SearchActivity,
                    UsageReporter = reporter
                };
                instances.Add(headerInstance);

                // The header group carries an empty description, while row groups carry
                // entityTypeDescription.
                var groupViewModel = new EntityGroupViewModel(entityType, string.Empty, headerInstance, state)
                {
                    IsGroupHeader = true
                };

                // Captured by AddInstanceFromData and advanced once per row or subgroup header,
                // restarting at 0 for each entity type.
                var searchListPosition = 0;

                // Consecutive subgroups with the same common attributes are merged under one
                // header; a standalone row in between ends the merge.
                EntityGroupViewModel previousChildGroup = null;
                List<TitleValue> previousGroupAttributes = null;
                foreach (var planned in plannedItems)
                {
                    if (planned.Children == null)
                    {
                        groupViewModel.Items.Add(
                            AddInstanceFromData(await planned.Title.ConfigureAwait(false), planned.Entity, 1, false));
                        previousChildGroup = null;
                    }
                    else
                    {
                        var childCommonTitle = await planned.ChildCommonTitle.ConfigureAwait(false);
                        var availableChildren = new List<(IEntity Entity, StringWithTranslation Title)>();
                        for (int i = 0; i < planned.Children.Count; i++)
                        {
                            // Children flagged false were already shown under an earlier subgroup
                            // and are skipped here.
                            if (planned.Children[i].IsShownAsText)
                            {
                                availableChildren.Add((planned.Children[i].Entity, await planned.ChildTitles[i].ConfigureAwait(false)));
                            }
                        }

                        // With no shared title there is nothing to put in a subgroup header, so
                        // children are flattened into level-1 rows.
                        if (childCommonTitle.IsNullOrEmpty())
                        {
                            foreach (var (childEntity, childTitle) in availableChildren)
                            {
                                groupViewModel.Items.Add(AddInstanceFromData(childTitle, childEntity, 1, false));
                            }

                            // A subgroup with no visible children leaves the previous subgroup
                            // open, so a later one with equal attributes can still merge into it.
                            if (availableChildren.Count > 0)
                            {
                                previousChildGroup = null;
                            }
                        }
                        else
                        {
                            // Show subgroup header if it is different from the previous group
                            var childAttributes = planned.ChildAttributes.CommonAttributes;

                            // Compared as sets, so attribute order does not matter;
                            // previousGroupAttributes is set together with previousChildGroup.
                            var isSameAsPrevious = previousChildGroup != null &&
                                childAttributes.ToHashSet().SetEquals(previousGroupAttributes);
                            var currentChildGroup = isSameAsPrevious ? previousChildGroup
                                : AddInstanceFromData(childCommonTitle, null, 1, true);

                            foreach (var (childEntity, childTitle) in availableChildren)
                            {
                                currentChildGroup.Items.Add(AddInstanceFromData(childTitle, childEntity, 2, false));
                            }

                            // A reused header is already in the list, so only a new one is added.
                            if (!isSameAsPrevious)
                            {
                                //add child header
                                groupViewModel.Items.Add(currentChildGroup);
                            }
                            previousChildGroup = currentChildGroup;
                            previousGroupAttributes = childAttributes;
                        }
                    }
                }

                // The group is added only after all of its rows are built.
                models.Add(groupViewModel);

                //-------------- LOCAL FUNCTIONS -------------

                EntityGroupViewModel AddInstanceFromData(
                    StringWithTranslation title, IEntity entity, int indentationLevel,
                    bool isGroup)
                {
                    // Each row is wrapped in its own EntityGroupViewModel so that a subgroup
                    // header can take children through Items. isGroup feeds two of the constructor
                    // flags. entityTypeDescription is read at call time, so it already includes
                    // the common title.
                    var instance = new EntityInstanceThatHasAnInstanceViewModel(title,
                        entity,
                        true,
                        indentationLevel,
                        isGroup,
                        isGroup,
                        false,
                        false,
                        m_attributeSource,
                        m_titleGenerator,
                        m_dbLanguageAccessor,
                        m_entityRestrictions)
                    {
                        Source = EntitySourceInformation.SearchActivity,
                        UsageReporter = reporter,
                        SearchListPosition = searchListPosition++
                    };
                    // Only rows of this type get a time-chart preview.
                    if (entityType == "TimeSeries")
                    {
                        instance.EnablePreview(m_previewProvider);
                    }
                    // Every row, subgroup header and type header is collected for the macro and
                    // highlight passes below.
                    instances.Add(instance);
                    return new EntityGroupViewModel(entityType, entityTypeDescription, instance, state);
                }
            }

            if (reporter is SearchResultUsageReporter reporterForFullResult)
            {
                // The reporter receives the finished models of all types at once.
                reporterForFullResult.SetFullSearchResult(models);
            }

            // Load all suggestion categories
            Task<IReadOnlyList<SearchSuggestionValueViewModel>> categories;
            // The suggestion task is not awaited here; the caller receives it inside the result.
            if (suggestions != null)
            {
                categories = SearchSuggestionTransformer.GatherSuggestions(suggestions, m_entityCatalog,
                    m_attributeSource.AttributeCollection, m_titleGenerator,
                    (id, name, comment, count, attribute, attributeDescription, isTrueValue) =>
                        new SearchSuggestionValueViewModel(id, name, comment, count, attribute,
                            attributeDescription, isTrueValue, m_dbLanguageAccessor.Language),
                    calculationContext, cancellationToken);
            }
            else
            {
                categories = Task.FromResult((IReadOnlyList<SearchSuggestionValueViewModel>)Array.Empty<SearchSuggestionValueViewModel>());
            }

            // Macros are loaded before highlights, over the same instance list.
            m_availableMacrosProvider.LoadAvailableMacros(instances);

            // Load highlights
            var highlightsTask = m_highlightManager.AssignHighlights(instances, cancellationToken);
            // When allowed, highlight assignment continues after this method returns, and its
            // failures are handed to IgnoreExceptions with the logger instead of faulting
            // processing.
            if (options.CanAssignHighlightsAsync)
            {
                // Execution time of this task is highly variable
                // so don't block on it
                highlightsTask.IgnoreExceptions(m_logger);
            }
            else
            {
                await highlightsTask.ConfigureAwait(false);
            }

            // The trace id is stripped of its "&r=" prefix, if it has one, before it is returned.
            return new SearchResultProcessingResult(models, categories,
                result.Truncated, FormatTraceId(result.SearchTraceId), result.IsNaturalLanguageSearchResult);
        }

        /// <summary>
        /// Wraps the title generator call with EmptyTitleTreatment.AvoidButShort and records the
        /// arguments and result when a capture is given.
        /// </summary>
        private async Task<TitleAttributeConstructorResult> GetTitleAttributesAsync(string entityType,
            IList<IEntity> entities, ICollection<string> excludedAttributes, int? groupTakeLength, int? groupDistance,
            SearchResultCaptureBuilder capture, CancellationToken cancellationToken)
        {
            var titleAttributes = await m_titleGenerator.GetCommonAndUniqueTitleAttributesForEntities(
                    entityType,
                    entities.Select(entity => entity.MetaAttributes),
                    excludedAttributes,
                    EmptyTitleTreatment.AvoidButShort,
                    groupTakeLength: groupTakeLength,
                    groupDistance: groupDistance,
                    cancellationToken: cancellationToken)
                .ConfigureAwait(false);
            capture?.AddAttributeCall(entityType, entities, excludedAttributes, groupTakeLength, groupDistance,
                titleAttributes);
            return titleAttributes;
        }

        /// <summary>
        /// Picks, from the type-wide common values, the names each given entity has at most once
        /// (or lacks), so child titles can leave them out. For example, a name one child holds
        /// twice is kept out of the set and may still appear in child titles. Returns null when no
        /// common values exist or none qualify.
        /// </summary>
        private static HashSet<string> GetExcludableAttributeNames(HashSet<TitleValue> values,
            IList<IEntity> entities)
        {
            if (values == null)
            {
                return null;
            }

            var names = values
                .Select(v => v.Name)
                .Where(name => entities.All(e => !e.MetaAttributes.TryGetValues(name, out var metaValues) ||
                                                 metaValues.Count <= 1))
                .ToHashSet();
            return names.Count > 0 ? names : null;
        }

        /// <summary>
        /// Strips the given values from the common list, every unique set and every possible group;
        /// null inner lists stay null, and a null value set returns the input unchanged.
        /// </summary>
        private static TitleAttributeConstructorResult RemoveTitleValues(
            TitleAttributeConstructorResult result, HashSet<TitleValue> values)
        {
            if (values == null)
            {
                return result;
            }

            List<TitleValue> RemoveValues(List<TitleValue> attributes)
            {
                return attributes?.Where(a => !values.Contains(a)).ToList();
            }

            return new TitleAttributeConstructorResult(RemoveValues(result.CommonAttributes),
                result.UniqueAttributeSets.Select(RemoveValues).ToList(), result.PossibleGroups.Select(RemoveValues).ToList());
        }

        /// <summary>
        /// With an entity, the title comes from its meta attributes plus the chosen attributes.
        /// Without one, it is a plain title of the attributes in the current culture.
        /// </summary>
        private async Task<StringWithTranslation> AssembleTitleAsync(IEntity entity,
            List<TitleValue> attributes, SearchResultCaptureBuilder capture, CancellationToken cancellationToken)
        {
            StringWithTranslation title;
            if (entity != null)
            {
                title = await m_titleGenerator.AssembleTitleWithTranslationAndCheckFullDescription(
                        entity.MetaAttributes, attributes, cancellationToken)
                    .ConfigureAwait(false);
            }
            else if (attributes.Count == 0)
            {
                // This early return skips the capture, so empty shared titles are never recorded.
                return StringWithTranslation.Empty;
            }
            else
            {
                title = await m_titleGenerator.AssembleTitleWithTranslation(attributes, CultureInfo.CurrentCulture,
                        null, cancellationToken)
                    .ConfigureAwait(false);
            }

            capture?.AddAssembleCall(entity, attributes, title);
            return title;
        }

        /// <summary>
        /// A row to render entirely: a standalone entity, or a group header with its titled (and
        /// untitled) children.
        /// </summary>
        private sealed class PlannedItem
        {
            /// <summary>
            /// A null children list marks a standalone entity; otherwise the item is a subgroup.
            /// </summary>
            public PlannedItem(IEntity entity, int index, IReadOnlyList<(IEntity Entity, bool IsShownAsText)> children)
            {
                Entity = entity;
                Index = index;
                Children = children;
            }

            public IEntity Entity { get; }

            /// <summary>
            /// The index of the entity / group key in the original data, used to look up its title
            /// attributes.
            /// </summary>
            public int Index { get; }

            /// <summary>
            /// The flag is false for children already claimed by an earlier subgroup; they are kept
            /// for title computation but not rendered.
            /// </summary>
            public IReadOnlyList<(IEntity Entity, bool IsShownAsText)> Children { get; }

            /// <summary>
            /// The title attributes computed for this group's children, with the attributes common
            /// to the whole entity type filtered out.
            /// </summary>
            public TitleAttributeConstructorResult ChildAttributes { get; set; }

            /// <summary>For a standalone entity: its own title.</summary>
            public Task<StringWithTranslation> Title { get; set; }

            /// <summary>For a group: the title of the attributes shared by all children.</summary>
            public Task<StringWithTranslation> ChildCommonTitle { get; set; }

            /// <summary>For a group: one title per entry in <see cref="Children"/>.</summary>
            public IReadOnlyList<Task<StringWithTranslation>> ChildTitles { get; set; }
        }

        /// <summary>
        /// Walks the entities in order, and each unclaimed entity either starts a subgroup from its
        /// best key or becomes standalone. A subgroup takes every entity whose possible groups
        /// contain the whole key, including ones claimed before, marking those as not shown.
        /// </summary>
        private static List<PlannedItem> PlanItems(IList<IEntity> entities,
            TitleAttributeConstructorResult titleAttributes)
        {
            // Empty possible-group lists are turned into null so later code only tests for null.
            var groupsOfAllEntities = entities.ZipSafe(titleAttributes.PossibleGroups)
                .Select(t => (t.Item1, t.Item2 is { Count: > 0 } ? t.Item2 : null))
                .ToList();

            var partners = FindPartners(groupsOfAllEntities);

            var used = new bool[groupsOfAllEntities.Count];
            var items = new List<PlannedItem>();

            for (int i = 0; i < groupsOfAllEntities.Count; i++)
            {
                if (used[i])
                {
                    continue;
                }

                var entity = groupsOfAllEntities[i].Item1;
                // A null key means the entity has no grouping values or no unclaimed partner.
                var key = FindGroupKey(i, groupsOfAllEntities, partners, used);
                if (key != null)
                {
                    var children = new List<(IEntity, bool)>();
                    // The scan covers all entities, not only unclaimed ones, so earlier members
                    // matching the key are listed again.
                    for (int j = 0; j < groupsOfAllEntities.Count; j++)
                    {
                        if (IsInGroup(groupsOfAllEntities[j].Item2, key))
                        {
                            // The flag is read before the entity is marked, which is what
                            // distinguishes first appearances from repeats.
                            children.Add((groupsOfAllEntities[j].Item1, used[j] is false));
                            used[j] = true;
                        }
                    }

                    // For a subgroup, the entity and index are recorded, but rendering uses only
                    // the children.
                    items.Add(new PlannedItem(entity, i, children));
                }
                else
                {
                    used[i] = true;
                    items.Add(new PlannedItem(entity, i, null));
                }
            }

            return items;
        }

        /// <summary>
        /// Builds a symmetric adjacency list in which two entities are partners when their
        /// possible-group lists share at least one value; this checks each pair once, so cost grows
        /// with the square of the count.
        /// </summary>
        private static List<int>[] FindPartners(List<(IEntity, List<TitleValue>)> groupsOfAllEntities)
        {
            // Find all entities that share at least one title value with another entity.
            var partners = new List<int>[groupsOfAllEntities.Count];
            for (int i = 0; i < partners.Length; i++)
            {
                partners[i] = new List<int>();
            }

            for (int i = 0; i < partners.Length; i++)
            {
                var groupI = groupsOfAllEntities[i].Item2;
                if (groupI == null)
                {
                    continue;
                }

                for (int j = i + 1; j < partners.Length; j++)
                {
                    var groupJ = groupsOfAllEntities[j].Item2;
                    // True when any value of the earlier entity appears in the later one's list.
                    if (groupJ != null && groupI.Exists(groupJ.Contains))
                    {
                        partners[i].Add(j);
                        partners[j].Add(i);
                    }
                }
            }

            return partners;
        }

        /// <summary>
        /// Each unclaimed partner proposes a key, the intersection of its values with the current
        /// entity's values. The key stranding the fewest others wins, and ties go to IsBetterKey.
        /// </summary>
        private static List<TitleValue> FindGroupKey(int currentIndex,
            List<(IEntity, List<TitleValue>)> groupsOfAllEntities, List<int>[] partners, bool[] used)
        {
            var currentAttributes = groupsOfAllEntities[currentIndex].Item2;
            if (currentAttributes == null)
            {
                return null;
            }

            List<TitleValue> bestKey = null;
            // Starting at int.MaxValue makes the first candidate win outright, so IsBetterKey
            // never sees a null best key.
            int bestCount = int.MaxValue;

            // Don't evaluate keys we've already considered.
            List<List<TitleValue>> alreadyConsidered = new();

            foreach (var partner in partners[currentIndex])
            {
                // The pattern only names the intersection list, which keeps the current entity's
                // value order and is non-empty because partners share a value.
                if (!used[partner] &&
                    currentAttributes
                        .Intersect(groupsOfAllEntities[partner].Item2)
                        .ToList() is { } key &&
                    !alreadyConsidered.Exists(k => k.SequenceEqual(key)))
                {
                    alreadyConsidered.Add(key);
                    // Keys are judged by how many neighbours they would leave with no unclaimed
                    // partner.
                    int stranded = CountStranded(key, groupsOfAllEntities, partners, used);
                    if (stranded < bestCount ||
                        (stranded == bestCount && IsBetterKey(key, bestKey, currentAttributes)))
                    {
                        bestKey = key;
                        bestCount = stranded;
                    }
                }
            }

            return bestKey;
        }

        /// <summary>
        /// Counts the entities that would end up alone if this group were formed via this key.
        /// </summary>
        private static int CountStranded(List<TitleValue> key,
            List<(IEntity, List<TitleValue>)> groupsOfAllEntities, List<int>[] partners, bool[] used)
        {
            // Members are the unclaimed entities that contain every key value; the current entity
            // and its partner are always among them.
            var members = new HashSet<int>();
            for (int i = 0; i < groupsOfAllEntities.Count; i++)
            {
                if (!used[i] && IsInGroup(groupsOfAllEntities[i].Item2, key))
                {
                    members.Add(i);
                }
            }

            // Outsiders are unclaimed partners of a member that do not match the key themselves.
            var touchingNewMembers = new HashSet<int>();
            foreach (var p in members.SelectMany(m => partners[m]).Where(p => !used[p] && !members.Contains(p)))
            {
                touchingNewMembers.Add(p);
            }

            // An outsider counts as stranded when all its partners are claimed or become members.
            // For example, if C partners only B and the key of A and B excludes C, C is stranded
            // and the count is 1.
            return touchingNewMembers.Count(a => partners[a].TrueForAll(p => used[p] || members.Contains(p)));
        }

        /// <summary>
        /// An entity without possible groups never matches; otherwise every key value must be
        /// present.
        /// </summary>
        private static bool IsInGroup(List<TitleValue> groups, List<TitleValue> key)
        {
            return groups != null && key.TrueForAll(groups.Contains);
        }

        /// <summary>
        /// Breaks ties between two keys that strand equally many entities.
        /// </summary>
        private static bool IsBetterKey(List<TitleValue> key, List<TitleValue> currentBest,
            List<TitleValue> possibleThisGroups)
        {
            // A key with more values beats one with fewer.
            if (key.Count != currentBest.Count)
            {
                // If no member is left alone either way, create fewer larger groups.
                return key.Count > currentBest.Count;
            }

            for (int i = 0; i < key.Count; i++)
            {
                // Keys of equal length are compared position by position by where each value sits
                // in the current entity's list. For example, with list [x, y, z], key [x, z] beats
                // [y, z] because 0 - 1 = -1.
                var diff = possibleThisGroups.IndexOf(key[i]) - possibleThisGroups.IndexOf(currentBest[i]);
                if (diff != 0)
                {
                    // If no member is left alone either way, prefer the most specific element.
                    return diff < 0;
                }
            }

            // Identical keys keep the one found first.
            return false;
        }

        /// <summary>
        /// Removes a leading "&amp;r=" prefix, so "&amp;r=abc" becomes "abc"; null or any other
        /// value is returned unchanged.
        /// </summary>
        private static string FormatTraceId(string searchTraceId)
        {
            if (searchTraceId?.StartsWith("&r=", StringComparison.Ordinal) != true)
            {
                return searchTraceId;
            }

            return searchTraceId.Substring(3);
        }
    }

}
