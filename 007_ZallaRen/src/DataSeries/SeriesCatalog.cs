using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using Unity;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// The series of the server: downloads the time series entities by name (with their revision
    /// history when a name asks for a revision, or when the revisions are wanted) and makes series
    /// of them. A name with a release or vintage gives that revision of the series; a name the
    /// server does not know, or a revision it does not have, gives the download error. A name with
    /// the prefix of a series provider ("ih:mb:...", "#macro(...)") goes to that provider when the
    /// program has a provider manager.
    /// </summary>
    public sealed class SeriesCatalog : ISeriesCatalog, ISeriesWithRevisionsCatalog, ISeriesSourceIdCatalog
    {
        private const string TimeSeries = "TimeSeries";

        private readonly IEntityLoader m_entityLoader;

        private readonly IEntityDataToSeriesConverter m_converter;

        public SeriesCatalog(IEntityLoader entityLoader, IEntityDataToSeriesConverter converter)
        {
            m_entityLoader = entityLoader;
            m_converter = converter;
        }

        /// <summary>
        /// The series providers of the program, when it has them.
        /// </summary>
        [OptionalDependency]
        public ISeriesProviderManager? Providers { get; set; }

        public IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            SeriesProviderRouting.Route(Providers, names,
                (provider, requests) => provider.LoadSeriesAsync(requests, calculationContext, cancellationToken),
                requests => Download(requests, calculationContext, requests.Any(r => r.Name.HasRevision), cancellationToken)
                    .Select((task, i) => ToSeries(task, requests[i].Name)));

        IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> ISeriesWithRevisionsCatalog.LoadSeriesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            SeriesProviderRouting.Route(Providers, names,
                (provider, requests) => provider.LoadSeriesWithRevisionsAsync(requests, calculationContext, cancellationToken),
                requests => Download(requests, calculationContext, true, cancellationToken)
                    .Select((task, i) => ToSeriesWithRevisions(task, requests[i].Name)));

        /// <summary>
        /// The source ids that the providers of the names give; a name of the server, or of a
        /// provider that the program lacks, has none (NotFound).
        /// </summary>
        public IEnumerable<Task<DownloadResult<ProviderSourceIdResult>>> LoadSeriesSourceIds(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            SeriesProviderRouting.Route(Providers, names,
                (provider, requests) => provider.LoadSeriesSourceIds(requests, calculationContext, cancellationToken),
                requests => requests.Select(_ => Task.FromResult(new DownloadResult<ProviderSourceIdResult>(ProviderSourceIdResult.NotFound, DownloadItemCacheStatus.None, null, false))));

        /// <summary>
        /// The full name of a provider's series: "ih:" and the provider's prefix before the name
        /// ("ih:mb:db:x"); a macro call ("#f(...)") is its own full name, and a name that already
        /// has the prefix stays as it is.
        /// </summary>
        public static string MakeSeriesNameWithPrefix(string name, ISeriesProvider provider)
        {
            var prefix = provider.Descriptor.Prefix;
            if (name.StartsWith('#') || name.StartsWith(InHousePrefix(prefix), System.StringComparison.OrdinalIgnoreCase))
            {
                return name;
            }

            return InHousePrefix(prefix) + name;
        }

        /// <summary>
        /// The name without "ih:" and the provider's prefix; a name without them stays as it is.
        /// </summary>
        public static string RemovePrefixFromSeriesName(string name, ISeriesProvider provider)
        {
            var prefix = InHousePrefix(provider.Descriptor.Prefix);
            return name.StartsWith(prefix, System.StringComparison.OrdinalIgnoreCase) ? name.Substring(prefix.Length) : name;
        }

        private static string InHousePrefix(string providerPrefix) => "ih:" + providerPrefix + ":";

        private IEnumerable<Task<DownloadResult<EntityData>>> Download(IReadOnlyList<ItemRequest> requests, CalculationContext calculationContext, bool includeRevisionHistory, CancellationToken cancellationToken) =>
            m_entityLoader.DownloadEntitiesAndDeserializeAsync(requests, TimeSeries, includeRevisionHistory, calculationContext?.CachePreference ?? CachePreference.DownloadIfExpired, cancellationToken);

        private async Task<DownloadResult<ISeriesWithRevisions>> ToSeriesWithRevisions(Task<DownloadResult<EntityData>> download, ItemIdentifier name)
        {
            var result = await download.ConfigureAwait(false);
            return result.DownloadError != null
                ? new DownloadResult<ISeriesWithRevisions>(result.DownloadError)
                : new DownloadResult<ISeriesWithRevisions>(m_converter.ConvertWithRevisions(name.Name, result.Data, false), result.CacheStatus, result.LastModified);
        }

        private async Task<DownloadResult<Series>> ToSeries(Task<DownloadResult<EntityData>> download, ItemIdentifier name)
        {
            var result = await download.ConfigureAwait(false);
            if (result.DownloadError != null)
            {
                return new DownloadResult<Series>(result.DownloadError);
            }

            if (name.Revision is not { } revision)
            {
                return new DownloadResult<Series>(m_converter.Convert(name.OriginalText, result.Data, false), result.CacheStatus, result.LastModified);
            }

            var history = m_converter.ConvertWithRevisions(name.OriginalText, result.Data, false);
            var series = revision.Release is { } release
                ? await history.GetNthRelease(release).ConfigureAwait(false)
                : revision.Vintage is { } vintage ? await history.GetVintage(vintage.UtcDateTime).ConfigureAwait(false) : await history.GetHead().ConfigureAwait(false);
            return series != null
                ? new DownloadResult<Series>(series, result.CacheStatus, result.LastModified)
                : new DownloadResult<Series>(new DownloadException("The series " + name.Name + " has no revision " + revision.ToShortString()));
        }
    }
}
