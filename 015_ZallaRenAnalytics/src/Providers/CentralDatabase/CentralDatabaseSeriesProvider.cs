/*
 * Serves time series, entities, source-id lookups, a navigation tree and text search for one
 * provider. Incoming names are split by colon count: names whose unprefixed form has more than one
 * colon go to the calculated-series controller. The rest are stored series requested through the
 * communicator, and any of those carrying a revision fails at once. Stored results get their meta
 * attributes rewritten through AdjustMetaAttributes and their categories recorded, and series
 * observations are scaled by a power of ten. Clearing the cache, directly or through a reset
 * manager's event, empties the category collector and expires the communicator's tree cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.FileStorage;
using ZallaRen.Providers;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using Unity;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
	public sealed class CentralDatabaseSeriesProvider : BrowseProviderBase
	{
		public const string Prefix = "mb";

		private readonly ICentralDatabaseCommunicator m_communicator;
		private readonly IInHouseCategoryCollector m_categoryCollector;
		private readonly ICentralDatabaseTreeLoader m_treeLoader;
		private readonly ICalculatedSeriesController m_calculatedSeriesController;
		private readonly ICentralDatabaseDefinitionCollectionSource m_centralDatabaseDefinitionCollectionSource;
		private readonly IStorageRepository m_storageRepository;
		private readonly IUsageCounter m_usageCounter;

		/// <summary>
		/// Held so the setter can detach Refresh from the previous manager before attaching it to a
		/// new one.
		/// </summary>
		private IResetManager m_resetManager;

		public CentralDatabaseSeriesProvider
		(
			ILogger logger,
			ICentralDatabaseCommunicator communicator,
			ICentralDatabaseTreeLoader treeLoader,
			IInHouseCategoryCollector categoryCollector,
			ICalculatedSeriesController calculatedSeriesController,
			ICentralDatabaseDefinitionCollectionSource centralDatabaseDefinitionCollectionSource,
			IStorageRepository storageRepository,
			IUsageCounter usageCounter
		) : base(logger)
		{
			m_communicator = communicator;
			m_categoryCollector = categoryCollector;
			m_treeLoader = treeLoader;
			m_calculatedSeriesController = calculatedSeriesController;
			m_centralDatabaseDefinitionCollectionSource = centralDatabaseDefinitionCollectionSource;
			m_storageRepository = storageRepository;
			m_usageCounter = usageCounter;
		}

		[OptionalDependency]
		public IResetManager ResetManager
		{
			get => m_resetManager;
			// Unsubscribing first keeps Refresh tied to at most one manager's ClearCachedData
			// event; assigning null just detaches it.
			set
			{
				if (m_resetManager != null)
				{
					m_resetManager.ClearCachedData -= Refresh;
				}

				m_resetManager = value;

				if (m_resetManager != null)
				{
					m_resetManager.ClearCachedData += Refresh;
				}
			}
		}

		public override bool SupportsRevisions => true;

		protected override IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
			=> LoadSeriesAsyncCore(names.Select(x => x.Name), calculationContext, cancellationToken);

		/// <summary>
		/// Splits the names by IsCalculatedSeries and sends each group to its own loader, adding
		/// the group size to a counter when a calculation context is given. For example,
		/// abc:def:ghi (two colons) goes to the calculated-series controller, while abc:def goes to
		/// LoadStoredSeries.
		/// </summary>
		private IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsyncCore(IEnumerable<ItemIdentifier> names, CalculationContext calculationContext, CancellationToken cancellationToken)
		{
			// Throws when the call is made, since this method is not an iterator and checks before
			// building anything.
			ArgumentNullExceptionEx.ThrowIfNull(names, nameof(names));
			return names.SliceAndSplice(
				IsCalculatedSeries,
				(key, group) =>
				{
					calculationContext?.IncrementCounter("CentralDatabaseSeriesProvider.LoadSeries", group.Count);

					return key ? m_calculatedSeriesController.LoadSeries(group, calculationContext, cancellationToken) : LoadStoredSeries(group, calculationContext, cancellationToken);
				});
		}

		/// <summary>
		/// Builds one SourceIdProvider per group, so the lookup dictionary is loaded once and
		/// shared by every name in that group. Calculated names must split into three parts and are
		/// matched against storage repository directories; stored names must split into two and are
		/// matched against central database definitions.
		/// </summary>
		protected override IEnumerable<Task<DownloadResult<ProviderSourceIdResult>>> LoadSeriesSourceIdsOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
			=> names.Select(name => name.Name).SliceAndSplice(IsCalculatedSeries, (key, group) =>
			{
				SourceIdProvider sourceIdProvider;
				if (key)
				{
					// The local function is called here, so loading starts as soon as the group is
					// processed, before any name is looked up.
					sourceIdProvider = new SourceIdProvider(3, LoadStorageRepositoryLookup());
				}
				else
				{
					sourceIdProvider = new SourceIdProvider(2, LoadCentralDatabaseLookup());
				}

				var tasks = new List<Task<DownloadResult<ProviderSourceIdResult>>>(group.Count);

				foreach (var name in group)
				{
					tasks.Add(sourceIdProvider.Lookup(name));
				}

				return tasks;

				// Maps each directory's lowercased series prefix to its Id, leaving out
				// directories without a prefix. A duplicate lowercased prefix makes ToDictionary
				// throw, and Lookup turns that fault into a failed result for each name.
				async Task<Dictionary<string, string>> LoadStorageRepositoryLookup()
				{
					var storageGroup = StorageGroup.IHCentralDatabase;
					var directories = await m_storageRepository
						.ListDirectories(storageGroup, true, calculationContext.CachePreferenceOrDownloadIfExpired())
						.ConfigureAwait(false);
					return directories
						.Where(d => d.SeriesPrefix != null)
						.ToDictionary(d => d.SeriesPrefix.ToLowerInvariant(), d => d.Id);
				}

				// Maps each lowercased definition name to its SourceId; duplicate lowercased names
				// fault this task in the same way.
				async Task<Dictionary<string, string>> LoadCentralDatabaseLookup()
				{
					var definitions = await m_centralDatabaseDefinitionCollectionSource.LoadDefinitions().ConfigureAwait(false);

					return definitions.ToDictionary(def => def.Name.ToLowerInvariant(), def => def.SourceId);
				}
			});

		/// <summary>
		/// Names carrying a revision fail immediately with a No revision history exception and
		/// never reach the communicator; the rest are requested by their unprefixed names. Each
		/// resulting task is then awaited and its series rebuilt by fromCentralDatabase.
		/// </summary>
		private IEnumerable<Task<DownloadResult<Series>>> LoadStoredSeries(IEnumerable<ItemIdentifier> names, CalculationContext calculationContext, CancellationToken cancellationToken)
			=> names
				.SliceAndSplice(i => i.HasRevision, (hasRevision, items) =>
				{
					if (hasRevision)
					{
						return items.Select(_ => Task.FromResult(new DownloadResult<Series>(new DownloadException("No revision history"))));
					}

					return m_communicator.GetEntities(items.Select(name => name.NameWithoutPrefix), calculationContext.CachePreferenceOrDownloadIfExpired(), cancellationToken);
				})
				.Select(async task =>
				{
					// Records the series' categories, rewrites its meta attributes and rescales
					// its observations when a Scale attribute is present. The usage counter is
					// incremented inside this conversion, so it counts converted series.
					Func<Series, Series> fromCentralDatabase = fromServer =>
					{
						m_usageCounter.Increment("Framework.Providers.CentralDatabaseProvider.LoadSeries.InHouse");

						m_categoryCollector.AddFromMeta(fromServer.MetaAttributes);

						// Built from the server's attributes, edited by AdjustMetaAttributes and
						// only then made read-only.
						var meta = new MetaAttributeCollection(fromServer.MetaAttributes);
						var name = AdjustMetaAttributes(fromServer.PrimaryName, meta, calculationContext?.Revision, (ISeriesProvider)this);
						meta.MakeReadOnly();

						// Scale is an exponent of ten: a Scale of 3 gives 1000, turning 2.5 into
						// 2500, and a Scale of -2 gives 0.01. A Scale of 0 yields 1.0, which
						// leaves the observations as they were.
						double scaleFactor = 1.0;
						if (meta.TryGetFirstValue("Scale", out int scale))
						{
							scaleFactor = Math.Pow(10.0, scale);
						}

						ObservationValueCollection observations = fromServer.Observations;
						if (scaleFactor != 1.0)
						{
							observations = RescaleObservationValues(observations, fromServer.Calendar, scaleFactor);
						}

						// Both names of the new series are the prefixed name returned by
						// AdjustMetaAttributes.
						return new Series(name, name, observations, fromServer.Calendar, meta, null);
					};

					var result = await task.ConfigureAwait(false);

					return result.With(fromCentralDatabase);
				});

		private static bool IsCalculatedSeries(ItemIdentifier name)
		{
			// first instance of the ':' is after the 'mb' prefix
			return name.NameWithoutPrefix.Count(c => c == ':') > 1;
		}

		/// <summary>
		/// The source is read at calendar.StartIndex + i, so values are indexed by calendar
		/// position, and the result keeps that start index. With StartIndex 5 and three values,
		/// positions 5, 6 and 7 are scaled and stay at 5 to 7.
		/// </summary>
		private static ObservationValueCollection RescaleObservationValues(ObservationValueCollection collection, SeriesCalendar calendar, double scaleFactor)
		{
			var count = collection.Count;
			var values = new ObservationValue[collection.Count];

			var scaleFactorObservation = new ObservationValue(scaleFactor);

			for (var i = 0; i < count; i++)
			{
				values[i] = collection[calendar.StartIndex + i] * scaleFactorObservation;
			}

			return new ObservationValueCollection(values, calendar.StartIndex);
		}

		protected override IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
			=> LoadEntitiesAsyncCore(names.Select(x => x.Name), calculationContext, cancellationToken);

		/// <summary>
		/// Mirrors LoadSeriesAsyncCore for entities: calculated names go to the controller's
		/// LoadEntities and the rest to LoadStoredEntities, with the group size added to a separate
		/// counter.
		/// </summary>
		private IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsyncCore(IEnumerable<ItemIdentifier> names, CalculationContext calculationContext, CancellationToken cancellationToken)
		{
			ArgumentNullExceptionEx.ThrowIfNull(names, nameof(names));
			return names.SliceAndSplice(
				IsCalculatedSeries,
				(key, values) =>
				{
					calculationContext?.IncrementCounter("CentralDatabaseSeriesProvider.LoadEntities", values.Count);

					return key ? m_calculatedSeriesController.LoadEntities(values, calculationContext, cancellationToken) : LoadStoredEntities(values, calculationContext, cancellationToken);
				});
		}

		/// <summary>
		/// Only for names whose IsCalculatedSeries property is true, this returns the unprefixed
		/// name up to its last colon, so abc:def:ghi gives abc:def. If that colon is at index 0, or
		/// there is none, the result is an empty string; every other name gives null.
		/// </summary>
		public override string GetDocumentName(ItemRequest request)
		{
			if (request.Name.IsCalculatedSeries)
			{
				var nameWithoutPrefix = request.Name.NameWithoutPrefix;
				var isUnexpectedHyphenation = nameWithoutPrefix.LastIndexOf(':');
				return isUnexpectedHyphenation >= 1
						? nameWithoutPrefix.Substring(0, isUnexpectedHyphenation) // withoutHyphenation
						: string.Empty;
			}

			return null;
		}

		/// <summary>
		/// Uses the same revision split and communicator request as LoadStoredSeries. Each series
		/// becomes a BasicEntity of type TimeSeries holding only the adjusted name and meta
		/// attributes, without observations or a usage count.
		/// </summary>
		private IEnumerable<Task<DownloadResult<IEntity>>> LoadStoredEntities(IEnumerable<ItemIdentifier> names, CalculationContext calculationContext, CancellationToken cancellationToken)
			=> names
				.SliceAndSplice(i => i.HasRevision, (hasRevision, items) =>
				{
						if (hasRevision)
						{
							return items.Select(_ => Task.FromResult(new DownloadResult<Series>(new DownloadException("No revision history"))));
						}

						return m_communicator.GetEntities(items.Select(name => name.NameWithoutPrefix), calculationContext.CachePreferenceOrDownloadIfExpired(), cancellationToken);
					})
				.Select(task => task.WithAsync(series =>
				{
					m_categoryCollector.AddFromMeta(series.MetaAttributes);

					var meta = new MetaAttributeCollection(series.MetaAttributes);
					var name = AdjustMetaAttributes(series.PrimaryName, meta, calculationContext?.Revision, this);
					meta.MakeReadOnly();

					return (IEntity)new BasicEntity(name, "TimeSeries", meta);
				}));

		/// <summary>
		/// Rewrites meta in place, so the caller must pass a writable collection, and returns the
		/// primary name with the provider prefix added by SeriesCatalog. PrimName is replaced only
		/// when it is missing or different, EntityType is set only when missing, and Database is
		/// always replaced with the provider's description.
		/// </summary>
		public static string AdjustMetaAttributes(string primaryName, MetaAttributeCollection meta, Revision? revision, ISeriesProvider provider)
		{
			primaryName = SeriesCatalog.MakeSeriesNameWithPrefix(primaryName, provider);

			if (!meta.TryGetFirstValue("PrimName", out string existingPrimaryName) || existingPrimaryName != primaryName)
			{
				meta.Remove("PrimName");
				meta.Add("PrimName", primaryName);
			}

			if (!meta.TryGetFirstValue("EntityType", out string _))
			{
				meta.Remove("EntityType");
				meta.Add("EntityType", "TimeSeries");
			}

			meta.Remove("Database");
			meta.Add("Database", provider.Descriptor.Description);

			// Applies only when a revision with a vintage was requested and the series has no
			// LastRevisionTimeStamp attribute.
			var removeRevisionProperties = revision?.Vintage != null && !meta.TryGetFirstValue("LastRevisionTimeStamp", out DateTime _);
			if (removeRevisionProperties)
			{
				// series doesn't have revisions so we don't want these properties
				meta.SetValue("RevisionSeriesType", "norev");
			}

			return primaryName;
		}

		/// <summary>
		/// A series with no IHSeriesType attribute also counts as embedded.
		/// </summary>
		public static bool IsEmbeddedSeries(MetaAttributeCollection meta) => !meta.TryGetFirstValue("IHSeriesType", out string value) || value == "embedded";

		/// <summary>
		/// Needs the attribute to be present and exactly calculated; a missing attribute gives
		/// false.
		/// </summary>
		public static bool IsCalculatedSeries(MetaAttributeCollection meta) => meta.TryGetFirstValue("IHSeriesType", out string value) && value == "calculated";

		/// <summary>
		/// Same more-than-one-colon rule as the ItemIdentifier overload, but counts colons in the
		/// string exactly as passed.
		/// </summary>
		public static bool IsCalculatedSeries(string seriesName) => seriesName.CountCharacters(':') > 1;

		public override Task<bool> IsReadOnly() => TaskUtilities.CompletedFalse;

		public override bool AllowManualRefresh => true;

		/// <summary>
		/// Reset manager handler that blocks on Wait until ClearCache's task finishes.
		/// </summary>
		private void Refresh(object sender, EventArgs e) => ClearCache().Wait();

		/// <summary>
		/// Empties the category collector first, then expires the communicator's tree cache with
		/// IgnoreExceptions applied to that task.
		/// </summary>
		public override Task ClearCache()
		{
			m_categoryCollector.Clear();
			return m_communicator.ExpireTreeCache().IgnoreExceptions();
		}

		/// <summary>
		/// Both selectseries and inhouse produce the same tree; any other name completes with a
		/// null tree.
		/// </summary>
		protected override Task<INavigationTree> LoadTreeOverride(string name, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken) => name is "selectseries" or "inhouse" ? LoadTree(cachePreference, requestContext, cancellationToken) : Task.FromResult((INavigationTree)null);

		protected override async Task<IReadOnlyCollection<IEntity>> SearchOverride(ISearchContext context, string query, ISearchFilter searchFilter, CancellationToken cancellationToken)
		{
			// A null or empty query returns no entities without contacting the communicator.
			if (string.IsNullOrEmpty(query))
			{
				return Array.Empty<IEntity>();
			}

			// Only one query is sent, so the first task of the returned sequence holds its result.
			var result = await m_communicator.PerformTextSearch(new[] { new FilteredQuery(query) }, CachePreference.DownloadIfExpired, cancellationToken).First().ConfigureAwait(false);

			// The text search takes no filter, so a frequency filter is applied to the results here,
			// as the search result loader does: other entities stay, series without a Frequency
			// attribute are dropped.
			var frequency = searchFilter?.FrequencyFilter;
			if (frequency == null)
			{
				return result;
			}

			return result.Where(e => e.EntityType != "TimeSeries" || e.MetaAttributes.TryGetFirstValue("Frequency", out string value) && WellKnownAttributeNames.ParseFrequency(value) == frequency).ToList();
		}

		public override bool SupportsSearchFiltering => true;

		/// <summary>
		/// Places all children of the downloaded selectseries subtree under one synthetic root
		/// titled with this provider's description, keeping the subtree's identity and prefix.
		/// </summary>
		private async Task<INavigationTree> LoadTree(CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
		{
			var subTree = await m_treeLoader.DownloadTree("selectseries", cachePreference, requestContext, cancellationToken).ConfigureAwait(false);

			return new FakeNavigationTree
			(
				subTree.Identity,
				subTree.ProviderPrefix,
				new[] { new FakeRootNode(subTree.ProviderPrefix, Descriptor.Description, subTree.Children) }
			);
		}


		/// <summary>
		/// Synthetic root that hands back the children it was given; it offers time-series search,
		/// reports no entities or groups, and both LoadGroups overloads throw
		/// NotSupportedException.
		/// </summary>
		private sealed class FakeRootNode : INavigationTreeNode, ISearchContext
		{
			private readonly IReadOnlyCollection<INavigationTreeNode> m_children;

			public FakeRootNode(string prefix, string title, IReadOnlyCollection<INavigationTreeNode> children)
			{
				ProviderPrefix = prefix;
				Titles = new StringWithTranslation(title);
				m_children = children;
			}

			public string ProviderPrefix { get; }
			public string SearchEntityType => "TimeSeries";
			public string Title => Titles.English;
			public StringWithTranslation Titles { get; }
			public string EntityName => null;
			string INavigationTreeNode.NodeId => null;
			public string EntityType => null;
			public bool HasChildren => m_children.Count > 0;
			public bool AlwaysIncludeDiscontinuedSeries => true;

			public Task<IReadOnlyCollection<INavigationTreeNode>> LoadChildren(CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
				=> Task.FromResult(m_children);

			public bool? IsRegionFilteringAllowed => false;
			public bool HasEntities => false;
			public bool SupportSearch => true;
			public string SearchCueBanner => "Search for time series";

			public Task<GroupResult> LoadGroups(string entityName, ISearchFilter searchFilter, CachePreference cachePreference, CancellationToken cancellationToken) => throw new NotSupportedException();
			public string GroupQueryResultBy => null;
			public string UnspecifiedGroupDescription => null;
			public bool HasGroups => false;
			public Task<GroupResult> LoadGroups(ISearchFilter searchFilter, CachePreference cachePreference, CancellationToken cancellationToken) => throw new NotSupportedException();

			public ShareLevel? ShareLevel => null;
		}

		private sealed class FakeNavigationTree : INavigationTree
		{
			public FakeNavigationTree(int identity, string prefix, IReadOnlyCollection<INavigationTreeNode> children)
			{
				Identity = identity;
				ProviderPrefix = prefix;
				Children = children;
			}

			public IReadOnlyCollection<INavigationTreeNode> Children { get; }
			public int Identity { get; }
			public string ProviderPrefix { get; }
		}


		/// <summary>
		/// Matches a name to a source id by its first colon-separated part, using one lookup task
		/// shared by all names of a group.
		/// </summary>
		private sealed class SourceIdProvider
		{
			private readonly int m_partLength;
			private readonly Task<Dictionary<string, string>> m_lookup;

			public SourceIdProvider(int partLength, Task<Dictionary<string, string>> lookup)
			{
				m_partLength = partLength;
				m_lookup = lookup;
			}

			/// <summary>
			/// A name with the wrong part count returns NotFoundResult without awaiting the lookup.
			/// With a part length of 2, xyz:abc is looked up under xyz, and a hit returns the
			/// source id with ih:mb: plus the unprefixed name, marked as a download. A failure
			/// while loading becomes a DownloadException result; a missing key gives
			/// NotFoundResult.
			/// </summary>
			public async Task<DownloadResult<ProviderSourceIdResult>> Lookup(ItemIdentifier name)
			{
				var parts = name.NameWithoutPrefix.Split(StringConstants.ColonSeparator);
				if (parts.Length != m_partLength)
				{
					return NotFoundResult;
				}

				try
				{
					var lookup = await m_lookup.ConfigureAwait(false);
					if (lookup.TryGetValue(parts[0], out var sourceId))
					{
						return new DownloadResult<ProviderSourceIdResult>(new ProviderSourceIdResult($"ih:mb:{name.NameWithoutPrefix}", sourceId), DownloadItemCacheStatus.Download, null, false);
					}
				}
				catch (Exception ex)
				{
					return new DownloadResult<ProviderSourceIdResult>(new DownloadException($"Failed to lookup source id.", ex));
				}

				return NotFoundResult;
			}

			/// <summary>
			/// Shared result for names that are not found, marked as a cache miss.
			/// </summary>
			private static readonly DownloadResult<ProviderSourceIdResult> NotFoundResult = new DownloadResult<ProviderSourceIdResult>(ProviderSourceIdResult.NotFound, DownloadItemCacheStatus.Miss, null, false);
		}
	}
}
