using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;

namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
   /// <summary>
   /// A decorator over an <see cref="ISeriesCatalog" /> that retains every in-house series flowing through
   /// <see cref="LoadSeriesAsync"/>, keyed by (name, includeRevisionHistory), so downstream consumers can retrieve
   /// in-house definitions without reloading them from the remote catalog.
   /// <para>
   /// This solves a lifetime problem analogous to the one in <see cref="CollectingFunctionProviderSource"/>: WPF's
   /// <c>ContainerControlledLifetimeManager</c> holds its object through a strong <c>WeakReference</c>, so on MRU
   /// eviction from <c>WPFContainerControlledLifeTimeManagerEx</c> the strong ref is dropped and the next resolve
   /// rebuilds the catalog chain from scratch, refetching their raw definitions.
   /// </para>
   /// <para>
   /// Non-in-house series are not cached.
   /// </para>
   /// </summary>
   public class CollectingInHouseSeriesCatalog : ISeriesCatalog
   {
      private readonly ISeriesCatalog m_real;
      private readonly ConcurrentDictionary<(string name, bool includeRevisionHistory), Series> m_cache;

      public CollectingInHouseSeriesCatalog(ISeriesCatalog seriesCatalog)
      {
         m_real = seriesCatalog;
         m_cache = new ConcurrentDictionary<(string,bool),Series>();
      }

      private async Task<DownloadResult<Series>> StoreInCache(Task<DownloadResult<Series>> task, string name, bool includeRevisionHistory)
      {
         var retval = await task.ConfigureAwait(false);
         // Only in-house names are retained; other results pass through unchanged.
         if(!Identifier.IsInHouse(name)) return retval;
         // Failed downloads are not cached, so a later load can still retry them.
         if(retval.Result(out Series si, out DownloadException _))
         {
            // TryAdd keeps the first stored series for a key; a later load of the same name does
            // not replace it.
            m_cache.TryAdd((name, includeRevisionHistory), si);
         }
         return retval;
      }

      public IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken)
      {
         // Zip pairs each task with its request by position, so the inner catalog must return one
         // task per request in request order. The pairing is lazy: nothing is cached until the
         // caller enumerates and awaits the tasks.
         return m_real.LoadSeriesAsync(names, calculationContext, cancellationToken)
                      .Zip(names, (t, n) => StoreInCache(t, n.Name.Name, true));
      }

      public IEnumerable<(string name, bool includeRevisionHistory, Series series)> Series =>
         m_cache.Select(p => (p.Key.name, p.Key.includeRevisionHistory, p.Value));
   }
}
