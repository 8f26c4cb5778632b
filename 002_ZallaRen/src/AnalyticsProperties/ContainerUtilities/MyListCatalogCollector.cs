/*
 * Wraps another list catalog and keeps every list it loads that is a MyListProperties, so those
 * lists stay available after loading. Both LoadLists overloads forward the request, then pair each
 * result with the requested name or path at the same position and store it. Both overloads write
 * to one dictionary, and Lists reads from it.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;

namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
    public class MyListCatalogCollector : Analytics.Lists.IMyListCatalog
    {
        private Analytics.Lists.IMyListCatalog m_real;
        private readonly ConcurrentDictionary<string, MyListProperties> m_cache;
        public MyListCatalogCollector(Analytics.Lists.IMyListCatalog real)
        {
            m_real = real;
            m_cache = new ConcurrentDictionary<string, MyListProperties>();
        }

        public async Task<IEnumerable<DownloadResult<Analyses.SeriesList.IListProperties>>> LoadLists(IEnumerable<string> names, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // ToArray enumerates the results once, so the same results are both cached and
            // returned.
            var values = (await m_real.LoadLists(names, cachePreference, cancellationToken).ConfigureAwait(false)).ToArray();
            values.ZipAction(names, (r, n) =>
            {
                if(r.Data is MyListProperties lp)
                {
                    // TryAdd keeps the first list stored under a name, and later loads do not
                    // replace it. Other list types and results without data are skipped.
                    m_cache.TryAdd(n, lp);
                }
            });
            
            return values;
        }

        public async Task<IEnumerable<DownloadResult<Analyses.SeriesList.IListProperties>>> LoadLists(IEnumerable<Mri> paths, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var values = (await m_real.LoadLists(paths, cachePreference, cancellationToken).ConfigureAwait(false)).ToArray();
            values.ZipAction(paths, (r, p) =>
            {
                if(r.Data is MyListProperties lp)
                {
                    // Paths are keyed by their string form in the same dictionary as names.
                    m_cache.TryAdd(p.ToString(), lp);
                }
            });

            return values;
        }

        /// <summary>
        /// Source ids are passed through without caching.
        /// </summary>
        public Task<IEnumerable<DataSeries.ProviderSourceIdResult>> LoadSourceIds(IEnumerable<string> names, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            return m_real.LoadSourceIds(names, cachePreference, cancellationToken);
        }

        public IEnumerable<(string path, MyListProperties list)> Lists => m_cache.Select(p => (p.Key, p.Value));
    }
}
