/*
 * DownloadAsync returns a task for every item at once. Duplicates share one completion source,
 * cache hits complete at once, and the other items are queued with the item's request context
 * merged with the caller's. BuildQuery is called until it returns null, and each batch it returns
 * runs on the thread pool, limited by a semaphore. A batch reads its answer once and then
 * completes each of its items with a result, an error, a stale copy or cancellation, so every
 * returned task finishes. The pending map is filled before any batch starts and is only read
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Downloads items in batches: items found in the cache are answered from it, the others are
    /// queued, the derived class packs the queue into requests (<see cref="BuildQuery"/>), each
    /// answer is read once (<see cref="DownloadTransformer"/>) and each item's result is taken from
    /// it (<see cref="ProcessItemDownloadResult"/>) and, when <see cref="StoreInCache"/>, stored.
    /// An item whose download fails gets its error, or a stale cached copy when there is one.
    /// </summary>
    /// <typeparam name="TResult">the result of one item</typeparam>
    /// <typeparam name="TReceived">one answer of the server, read</typeparam>
    /// <typeparam name="TItem">the item asked for</typeparam>
    public abstract class DownloadController<TResult, TReceived, TItem> : IDownloadController<TResult, TItem>
        where TResult : class
        where TReceived : class
        where TItem : DownloadItemInformation
    {
        /// <summary>
        /// Shared by all calls on this instance, so at most that many batch requests of this
        /// controller are in flight at once, however many DownloadAsync calls are running.
        /// </summary>
        private readonly SemaphoreSlim m_concurrentRequests;

        protected DownloadController(IWebConnector webConnector, IDataCache cache, IClock clock, IErrorSink errorSink, ILogger logger, IForeground foreground)
        {
            WebConnector = webConnector;
            Cache = cache;
            Clock = clock;
            ErrorSink = errorSink;
            Logger = logger;
            Foreground = foreground;
            // Sized once here, so a later change to the connector's MaxConcurrentPerType does not
            // change this controller's limit.
            m_concurrentRequests = new SemaphoreSlim(webConnector.MaxConcurrentPerType);
        }

        protected IWebConnector WebConnector { get; }

        protected IDataCache Cache { get; }

        protected IClock Clock { get; }

        protected IErrorSink ErrorSink { get; }

        protected ILogger Logger { get; }

        protected IForeground Foreground { get; }

        protected int MaxQueryLength => WebConnector.MaxQueryLength;

        protected abstract IDownloadedDataTransformer<TReceived> DownloadTransformer { get; }

        /// <summary>
        /// While false, nothing is read from or written to the cache except the timestamp refresh
        /// and read-back for a not-modified answer in ProcessItem.
        /// </summary>
        protected virtual bool StoreInCache => false;

        /// <summary>
        /// Takes items from the front of the queue into one request; null when the queue is empty.
        /// </summary>
        protected abstract DownloadTask<TItem> BuildQuery(IQueue<RequestItem<TItem>> items);

        /// <summary>
        /// The result of one item in the answer; null when the server reports it unchanged since the
        /// cached copy. Throws <see cref="DownloadException"/> when the answer holds an error for it.
        /// </summary>
        protected abstract TResult ProcessItemDownloadResult(TItem id, TReceived receivedData);

        /// <summary>
        /// Writes what the cache keeps of the item's answer; read back through
        /// <see cref="DownloadTransformer"/> and <see cref="ProcessItemDownloadResult"/>.
        /// </summary>
        protected virtual void CacheStoreProcessor(TItem id, TReceived receivedData, Stream outputCacheStore)
        {
            throw new NotSupportedException(GetType().Name + " stores nothing in the cache");
        }

        public IEnumerable<DownloadResult<TResult>> Download(IReadOnlyCollection<TItem> items, CachePreference cachePreference)
        {
            // Blocks on each task in order, and ToList forces every wait before returning; a task
            // that ended with an exception throws it from GetResult.
            return DownloadAsync(items, cachePreference, null, CancellationToken.None).Select(task => task.GetAwaiter().GetResult()).ToList();
        }

        public IEnumerable<Task<DownloadResult<TResult>>> DownloadAsync(IReadOnlyCollection<TItem> items, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            return DownloadAsync(items, cachePreference, null, cancellationToken);
        }

        public IEnumerable<Task<DownloadResult<TResult>>> DownloadAsync(IReadOnlyCollection<TItem> items, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            var results = new List<Task<DownloadResult<TResult>>>(items.Count);
            var pending = new Dictionary<TItem, TaskCompletionSource<DownloadResult<TResult>>>();
            var queue = new List<RequestItem<TItem>>();
            // The cache is read only when this controller stores in it and the preference isn't
            // AvoidCache; an item can also opt out through its own AvoidCache.
            bool useCache = StoreInCache && cachePreference != CachePreference.AvoidCache;
            foreach (var item in items)
            {
                // Duplicates are found through TItem's equality: a second equal item gets the
                // first one's task and is not queued again.
                if (pending.TryGetValue(item, out var same))
                {
                    results.Add(same.Task);
                    continue;
                }
                if (useCache && !item.AvoidCache && LoadFromCache(item, LoadCacheAction.OnlyIfNotExpired, cachePreference.Cutoff) is TResult cached)
                {
                    results.Add(Task.FromResult(new DownloadResult<TResult>(cached, DownloadItemCacheStatus.FromCache, null)));
                    continue;
                }

                // RunContinuationsAsynchronously keeps awaiting code off the batch thread that
                // completes the source, so one slow continuation cannot hold up the other items of
                // that batch.
                var completion = new TaskCompletionSource<DownloadResult<TResult>>(TaskCreationOptions.RunContinuationsAsynchronously);
                pending.Add(item, completion);
                queue.Add(new RequestItem<TItem>(item, WebRequestContext.Merge(item.RequestContext, requestContext)));
                results.Add(completion.Task);
            }

            if (queue.Count > 0)
            {
                var requests = new ListQueue<RequestItem<TItem>>(queue);
                // Each BuildQuery call removes the items it packs from the front of the queue, so
                // the loop ends once the queue is drained and BuildQuery returns null.
                for (var task = BuildQuery(requests); task != null; task = BuildQuery(requests))
                {
                    var batch = task;
                    // Started with CancellationToken.None so the batch always runs. A cancelled
                    // token is seen inside DownloadBatch, which then marks each item's task
                    // cancelled instead of leaving it pending. The started tasks are not awaited
                    // here.
                    _ = Task.Run(() => DownloadBatch(batch, pending, cancellationToken), CancellationToken.None);
                }
            }

            return results;
        }

        public Task ExpireItems(string cachePolicy) => Cache.ExpireItems(cachePolicy);

        private async Task DownloadBatch(DownloadTask<TItem> task, Dictionary<TItem, TaskCompletionSource<DownloadResult<TResult>>> pending, CancellationToken cancellationToken)
        {
            TReceived received;
            DateTime? lastModified;
            try
            {
                // A cancelled wait throws before the inner try, so Release is only called after a
                // wait that succeeded.
                await m_concurrentRequests.WaitAsync(cancellationToken).ConfigureAwait(false);
                try
                {
                    var requestData = new RequestData(DownloadTransformer.MimeType, task.PostData, task.RequestContext);
                    using var response = await WebConnector.DownloadAsync(task.PathAndQuery, requestData, cancellationToken).ConfigureAwait(false);
                    if ((int)response.StatusCode >= 400)
                    {
                        throw new DownloadException(response.ErrorText ?? response.StatusCode.ToString());
                    }
                    lastModified = response.LastModified;
                    // The answer is read inside this block, before the response is disposed and
                    // while the semaphore is held, so the reading counts towards the concurrency
                    // limit.
                    received = DownloadTransformer.Transform(response.ResponseStream());
                }
                finally
                {
                    m_concurrentRequests.Release();
                }
            }
            catch (Exception e)
            {
                // One error object is shared by every item of the failed batch.
                var error = e as DownloadException ?? new DownloadException(e.Message, e);
                Logger.LogError(e, $"Download of {task.PathAndQuery} failed");
                foreach (var item in task.Items)
                {
                    // Each item may still get a stale copy through DownloadFailed; Complete checks
                    // for cancellation before that lookup runs.
                    Complete(pending[item], cancellationToken, () => DownloadFailed(item, error));
                }
                return;
            }

            foreach (var item in task.Items)
            {
                // All items of the batch are read from the same received answer.
                Complete(pending[item], cancellationToken, () => ProcessItem(item, received, lastModified));
            }
        }

        private DownloadResult<TResult> ProcessItem(TItem item, TReceived received, DateTime? lastModified)
        {
            TResult result;
            try
            {
                // An error that the answer holds for this item fails only this item, not the rest
                // of the batch.
                result = ProcessItemDownloadResult(item, received);
            }
            catch (Exception e)
            {
                return new DownloadResult<TResult>(e as DownloadException ?? new DownloadException(e.Message, e));
            }

            // Null means not modified: the cached entry's time is refreshed, then read back with
            // AsNotModified, which ignores its age. Without a cached copy, the item gets a
            // DownloadException.
            if (result == null)
            {
                Cache.UpdateNotModified(item);
                return LoadFromCache(item, LoadCacheAction.AsNotModified, null) is TResult unchanged
                    ? new DownloadResult<TResult>(unchanged, DownloadItemCacheStatus.NotModified, lastModified)
                    : new DownloadResult<TResult>(new DownloadException("The server reports " + item.Id + " unchanged, but no copy is cached"));
            }

            if (StoreInCache)
            {
                // The whole answer goes to the cache together with the item, and
                // CacheStoreProcessor writes this item's part. An exception here is not caught in
                // this method; Complete sets it on the item's task.
                Cache.StoreInCache(item, item, received, (information, data, stream) => CacheStoreProcessor((TItem)information, (TReceived)data, stream));
            }
            return new DownloadResult<TResult>(result, DownloadItemCacheStatus.FromServer, lastModified);
        }

        private DownloadResult<TResult> DownloadFailed(TItem item, DownloadException error)
        {
            // Stale copies are only looked for when this controller stores in the cache.
            if (StoreInCache && LoadFromCache(item, LoadCacheAction.DownloadFailed, null) is TResult stale)
            {
                Logger.LogWarning(error, $"Download of {item.Id} failed; the stale cached copy is used");
                return new DownloadResult<TResult>(stale, DownloadItemCacheStatus.FromCacheButStale, null);
            }
            return new DownloadResult<TResult>(error);
        }

        private object LoadFromCache(TItem item, LoadCacheAction action, DateTime? cutoff)
        {
            // Cached bytes go through the same transformer and item processing as a server answer,
            // so cached and fresh results are built the same way; a null from processing counts as
            // a cache miss.
            return Cache.LoadFromCache(item, stream => ProcessItemDownloadResult(item, DownloadTransformer.Transform(stream)), action, cutoff);
        }

        private static void Complete(TaskCompletionSource<DownloadResult<TResult>> completion, CancellationToken cancellationToken, Func<DownloadResult<TResult>> result)
        {
            // Checked before the result is built, so after cancellation neither processing nor a
            // stale-copy lookup runs for the item.
            if (cancellationToken.IsCancellationRequested)
            {
                completion.TrySetCanceled(cancellationToken);
                return;
            }
            try
            {
                completion.TrySetResult(result());
            }
            catch (Exception e)
            {
                // Any exception from building the result is set on the task instead of escaping
                // the thread-pool batch and leaving the task pending.
                completion.TrySetException(e);
            }
        }
    }
}
