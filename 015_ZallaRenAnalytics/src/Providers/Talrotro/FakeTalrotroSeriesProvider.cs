/*
 * Supplies synthetic time series through the browse provider hooks without any real data source.
 * Every load request becomes an in-memory series built by CreateSeries. Its monthly observations
 * come from a random walk seeded by a hash of the series id, so the same id always gives the same
 * numbers. Entity loads reuse the series loads, and search always returns the default fake series.
 * Only the tree named selectseries exists, with a single node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.Providers;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Providers.Talrotro
{
    public sealed class FakeTalrotroSeriesProvider : BrowseProviderBase
    {
        /// <summary>
        /// This id is used when a request has no name after its prefix, and it is the only series
        /// that search returns.
        /// </summary>
        public const string FakeSeriesId = "fakebb0001";

        public FakeTalrotroSeriesProvider(ILogger logger)
            : base(logger)
        {
        }

        protected override IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsyncOverride(
            IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            // Each result is an already completed task marked Downloaded with the current UTC
            // time; nothing is fetched or cached.
            return names.Select(name => Task.FromResult(
                DownloadResult.Create(CreateSeries(GetSeriesId(name)), DownloadItemCacheStatus.Downloaded, DateTime.UtcNow, false)));
        }

        protected override IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsyncOverride(
            IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            // Each series load is wrapped in a BasicEntity keyed by the series primary name, so
            // entity and series loads give matching items.
            return LoadSeriesAsyncOverride(names, calculationContext, cancellationToken)
                .Select(task => task.WithAsync(series => (IEntity)new BasicEntity(series.PrimaryName, series)));
        }

        protected override Task<INavigationTree> LoadTreeOverride(string name, CachePreference cachePreference,
            WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            // Any other tree name gets a null tree.
            if (name != "selectseries")
                return Task.FromResult<INavigationTree>(null);

            return Task.FromResult<INavigationTree>(new DummyNavigationTree(Descriptor.Prefix, new[]
            {
                new DummyNavigationTreeNode(new StringWithTranslation(Descriptor.Description, null),
                    Descriptor.Prefix, "Enter fake Talrotro symbol")
            }));
        }

        protected override Task<IReadOnlyCollection<IEntity>> SearchOverride(ISearchContext context, string query,
            ISearchFilter searchFilter, CancellationToken cancellationToken)
        {
            // The query and the search filter are ignored; the result is always the single default
            // series.
            var series = CreateSeries(FakeSeriesId);
            return Task.FromResult<IReadOnlyCollection<IEntity>>(new[] { new BasicEntity(series.PrimaryName, series) });
        }

        private Series CreateSeries(string seriesId)
        {
            var primaryName = SeriesCatalog.MakeSeriesNameWithPrefix(seriesId, this);
            // TalrotroDisableCopy and the Talrotro source mask are set on every fake series,
            // alongside its name, description and database.
            var metadata = new MetaAttributeCollection
            {
                { "PrimName", primaryName },
                { "Description", "Fake Talrotro series (" + seriesId + ")" },
                { "EntityType", "TimeSeries" },
                { "Database", Descriptor.Description },
                { "TalrotroDisableCopy", true },
                { "SeriesProviderSourceMask", (int)SeriesProviderSource.Talrotro }
            };

            var observations = CreateObservations(seriesId);
            return new Series(primaryName, primaryName, observations, metadata.MakeReadOnly(), false);
        }

        private static IEnumerable<(DateTime Date, ObservationValue Value)> CreateObservations(string seriesId)
        {
            var random = new Random(GetStableHash(seriesId));
            // The starting level lies in [100, 125).
            var value = 100 + random.NextDouble() * 25;
            // This yields 192 points, the first of each month from January 2010 to December 2025.
            for (var year = 2010; year <= 2025; year++)
            {
                for (var month = 1; month <= 12; month++)
                {
                    // The seasonal term is added only to the emitted value, not to the walk. Month
                    // 1 gives 0, month 4 gives +2 and month 10 gives -2.
                    var seasonal = Math.Sin(((month - 1) / 12.0) * Math.PI * 2) * 2;
                    // Noise lies in [-2, 3) and a drift of 0.35 is added. Each step therefore
                    // moves the walk by between -1.65 and +3.35, and the walk is floored at 1.
                    var noise = random.NextDouble() * 5 - 2;
                    value = Math.Max(1, value + noise + 0.35);
                    yield return (new DateTime(year, month, 1), new ObservationValue(Math.Round(value + seasonal, 2)));
                }
            }
        }

        private static int GetStableHash(string text)
        {
            // Overflow wraps instead of throwing. For the id "a" the hash is 17 * 31 + 97 = 624,
            // and an empty id gives 17. Unlike string.GetHashCode, the value is the same in every
            // process.
            unchecked
            {
                var hash = 17;
                foreach (var c in text)
                    hash = hash * 31 + c;

                return hash;
            }
        }

        private static string GetSeriesId(ItemRequest request)
        {
            // Names that are empty or only whitespace after the prefix fall back to FakeSeriesId.
            return string.IsNullOrWhiteSpace(request.Name.NameWithoutPrefix)
                ? FakeSeriesId
                : request.Name.NameWithoutPrefix;
        }
    }
}
