/*
 * Catalog that reaches browse providers by prefix. Tree loads return a sequence of tasks rather
 * than one task, search returns entities, and a provider can be fetched by its prefix.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.Browse.TreeModel
{
    public interface IBrowseCatalog
    {
        IEnumerable<Task<INavigationTree>> LoadTree(string name, string prefix);
        /// <summary>
        /// Passes the cache preference, request context and cancellation through; the shorter
        /// overload takes none of them.
        /// </summary>
        IEnumerable<Task<INavigationTree>> LoadTree(string name, string prefix, 
            CachePreference cachePreference, WebRequestContext requestContext, 
            CancellationToken cancellationToken);

        Task<IReadOnlyCollection<Common.Entities.IEntity>> Search(ISearchContext context, string query, ISearchFilter searchFilter, CancellationToken cancellationToken);

        Task<IBrowseProvider> LookupProvider(string providerPrefix);
    }
}
