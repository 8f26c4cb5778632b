using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;

namespace ZallaRen.Browse.TreeModel
{
    /// <summary>
    /// The browse providers of the series provider manager as one catalog: a tree is asked of each
    /// enabled provider whose prefix matches (any, when no prefix is given); a provider that does
    /// not serve the tree, or that the catalog does not hold, answers null. Search asks the
    /// providers of the context's prefix, or all of them.
    /// </summary>
    public class BrowseCatalog : IBrowseCatalog
    {
        private readonly ISeriesProviderManager m_seriesProviders;

        public BrowseCatalog(ISeriesProviderManager seriesProviders)
        {
            m_seriesProviders = seriesProviders;
        }

        /// <summary>
        /// Which providers this catalog holds; all by default.
        /// </summary>
        protected virtual Task<bool> Includes(IBrowseProvider provider) => Task.FromResult(true);

        private IEnumerable<(string Prefix, IBrowseProvider Provider)> Providers(string? prefix)
        {
            foreach (var descriptor in m_seriesProviders.GetDescriptors())
            {
                if ((string.IsNullOrEmpty(prefix) || string.Equals(prefix, descriptor.Prefix, StringComparison.OrdinalIgnoreCase))
                    && m_seriesProviders.TryGetBrowseProvider(descriptor.Prefix, out var provider))
                {
                    yield return (descriptor.Prefix, provider);
                }
            }
        }

        public IEnumerable<Task<INavigationTree>> LoadTree(string name, string prefix) =>
            LoadTree(name, prefix, CachePreference.DownloadIfExpired, null!, CancellationToken.None);

        public IEnumerable<Task<INavigationTree>> LoadTree(string name, string prefix, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken) =>
            Providers(prefix).Select(p => LoadIncludedTree(p.Provider, name, cachePreference, requestContext, cancellationToken)).ToList();

        private async Task<INavigationTree> LoadIncludedTree(IBrowseProvider provider, string name, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken) =>
            await Includes(provider).ConfigureAwait(false)
                ? await provider.LoadTree(name, cachePreference, requestContext, cancellationToken).ConfigureAwait(false)
                : null!;

        public async Task<IReadOnlyCollection<Common.Entities.IEntity>> Search(ISearchContext context, string query, ISearchFilter searchFilter, CancellationToken cancellationToken)
        {
            var results = await Task.WhenAll(Providers(context?.ProviderPrefix)
                .Select(async p => await Includes(p.Provider).ConfigureAwait(false)
                    ? await p.Provider.Search(context!, query, searchFilter, cancellationToken).ConfigureAwait(false)
                    : Array.Empty<Common.Entities.IEntity>())).ConfigureAwait(false);
            return results.SelectMany(r => r).ToList();
        }

        public Task<IBrowseProvider> LookupProvider(string providerPrefix)
        {
            var match = Providers(providerPrefix).Select(p => p.Provider).FirstOrDefault();
            return match != null
                ? Task.FromResult(match)
                : Task.FromException<IBrowseProvider>(new KeyNotFoundException($"No browse provider with the prefix '{providerPrefix}'"));
        }
    }
}
