using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;

namespace ZallaRen.Providers.DefaultDatabase
{
    /// <summary>
    /// The database of the server as a series provider (registered as
    /// <see cref="WellKnownProviderNames.DefaultSeriesProvider"/>): its series names have no prefix,
    /// so they load where the database's series load (the series catalog, the entity catalog over
    /// the entity loader), its search is the server's search, and its named trees ("browse",
    /// "selectseries", ...) come from the tree loader; a name the server does not serve gives no tree.
    /// </summary>
    public sealed class DefaultSeriesProvider : BrowseProviderBase
    {
        /// <summary>
        /// The prefix of the names without one.
        /// </summary>
        public const string Prefix = "";

        private readonly ITreeLoader m_treeLoader;
        private readonly ISeriesCatalog m_seriesCatalog;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly ISearchResultLoader m_searchResultLoader;

        public DefaultSeriesProvider(ILogger logger, ITreeLoader treeLoader, ISeriesCatalog seriesCatalog, IEntityCatalog entityCatalog, ISearchResultLoader searchResultLoader)
            : base(logger)
        {
            m_treeLoader = treeLoader;
            m_seriesCatalog = seriesCatalog;
            m_entityCatalog = entityCatalog;
            m_searchResultLoader = searchResultLoader;
        }

        protected override IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            m_seriesCatalog.LoadSeriesAsync(names, calculationContext, cancellationToken);

        protected override IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            m_entityCatalog.LoadEntitiesAsync(names, calculationContext, cancellationToken);

        protected override async Task<INavigationTree> LoadTreeOverride(string name, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            try
            {
                return await m_treeLoader.DownloadTree(name, cachePreference, requestContext, cancellationToken).ConfigureAwait(false);
            }
            catch (DownloadException e) when (e.InnerException is WebConnectorException { StatusCode: HttpStatusCode.NotFound })
            {
                return null!;
            }
        }

        protected override async Task<IReadOnlyCollection<IEntity>> SearchOverride(ISearchContext context, string query, ISearchFilter searchFilter, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(query))
            {
                return System.Array.Empty<IEntity>();
            }

            var results = await m_searchResultLoader.SearchAsync(new[] { query }, searchFilter?.FrequencyFilter, searchFilter?.IncludeDiscontinuedSeries == true,
                CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false);
            return results.Single().Result();
        }
    }
}
