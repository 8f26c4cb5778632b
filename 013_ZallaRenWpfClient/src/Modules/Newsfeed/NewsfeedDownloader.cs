/*
 * Downloads a named Atom feed through the file loader while a status message is shown, parses the
 * XML into a SyndicationFeed, and reports whether the loader's cache supplied the data. The status
 * message lasts only for the download and the parsing.
 */
using System.ServiceModel.Syndication;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Logging;

namespace ZallaRen.WpfClient.Modules.Newsfeed
{
    public sealed class NewsfeedDownloader : INewsfeedDownloader
    {
        private readonly IStatusMessageManager m_statusMessageManager;
        private readonly IFileLoader m_fileLoader;

        public NewsfeedDownloader(IFileLoader fileLoader, IStatusMessageManager statusMessageManager)
        {
            m_fileLoader = fileLoader;
            m_statusMessageManager = statusMessageManager;
        }

        /// <summary>
        /// isCache is true only when the file loader served the feed from its cache, which lets
        /// callers show that the feed may be stale.
        /// </summary>
        async Task<(SyndicationFeed feed, bool isCache)> INewsfeedDownloader.DownloadFeed(string feedName)
        {
            // The pushed message is disposed when the using block exits, so it is removed whether
            // the download succeeds or throws.
            using (m_statusMessageManager.PushStatusMessage("Downloading newsfeed..."))
            {
                var newsFeedRequest = await m_fileLoader
                    .DownloadXmlFileAsync(feedName, CachePreference.DownloadIfExpired, "news.feed", CancellationToken.None)
                    .ConfigureAwait(false);

                var document = newsFeedRequest.Result("Failed to load news feed.");

                // Atom10FeedFormatter reads only Atom 1.0, so a document in another feed format
                // fails in ReadFrom.
                var formatter = new Atom10FeedFormatter();
                using (var reader = document.CreateReader())
                {
                    formatter.ReadFrom(reader);
                }

                return (formatter.Feed,
                    newsFeedRequest.CacheStatus is DownloadItemCacheStatus.FromCache or DownloadItemCacheStatus.FromCacheButStale);
            }
        }
    }
}
