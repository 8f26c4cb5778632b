using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Search;

namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
   /// <summary>
   /// A decorator over an <see cref="IDownloadController{T, K}" /> of
   /// <see cref="SearchResultCollection"/>/<see cref="DownloadItemInformation"/> that retains every successfully
   /// downloaded collection in a concurrent dictionary keyed by the download request, so downstream consumers can
   /// retrieve fully-typed <see cref="SearchResultCollection"/> instances without triggering a fresh remote download.
   /// </summary>
   public sealed class CollectingSearchResultDataDownloadController : IDownloadController<SearchResultCollection,DownloadItemInformation>
   {
      private readonly IDownloadController<SearchResultCollection,DownloadItemInformation> m_real;
      private readonly ConcurrentDictionary<DownloadItemInformation,SearchResultCollection> m_cache;

      public CollectingSearchResultDataDownloadController(IDownloadController<SearchResultCollection,DownloadItemInformation> impl)
      {
         m_real = impl;
         m_cache = new ConcurrentDictionary<DownloadItemInformation,SearchResultCollection>();
      }

      public IEnumerable<DownloadResult<SearchResultCollection>> Download(IReadOnlyCollection<DownloadItemInformation> items, CachePreference cachePreference)
      {
         // The results are enumerated once here and again by the caller; if the inner sequence is
         // lazy, the second pass may repeat the download.
         var results = m_real.Download(items, cachePreference);
         // Results preserve the order of the true request. Pair only successful data fetches with their request item.
         foreach(var (result, item) in results.Zip(items, (r, i) => (result:r, item:i)))
         {
            var data = result.Data;
            if(data!=null)
            {
               // Indexer assignment means the latest successful data for a request replaces
               // earlier data.
               m_cache[item] = data;
            }
         }
         return results;
      }

      public IEnumerable<Task<DownloadResult<SearchResultCollection>>> DownloadAsync(IReadOnlyCollection<DownloadItemInformation> items, CachePreference cachePreference, CancellationToken cancellationToken)
      {
          return DownloadAsync(items, cachePreference, null, cancellationToken);
      }

      public IEnumerable<Task<DownloadResult<SearchResultCollection>>> DownloadAsync(IReadOnlyCollection<DownloadItemInformation> items, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
      {
         // The requestContext argument is not forwarded; the inner call uses the overload without
         // it.
         var results = m_real.DownloadAsync(items, cachePreference, cancellationToken);
         // Attach a side-effect to each task that stores its data once it completes.
         foreach(var (task, item) in results.Zip(items, (t, i) => (task:t, item:i)))
         {
            // The continuation reads t.Result, so for a faulted or cancelled task it throws inside
            // the continuation and nothing is cached; the caller still sees the original task.
            task.ContinueWith(
               t =>
               {
                  var data = t.Result.Data;
                  if(data!=null)
                  {
                     m_cache[item] = data;
                  }
               },
               CancellationToken.None,
               TaskContinuationOptions.ExecuteSynchronously,
               TaskScheduler.Default);
         }
         return results;
      }

      public Task ExpireItems(string cachePolicy) => m_real.ExpireItems(cachePolicy);

      public IEnumerable<(DownloadItemInformation item,SearchResultCollection collection)> Items =>
         m_cache.Select(kv => (kv.Key, kv.Value));
   }
}
