using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using ZallaRen.Common;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.Newsfeed;

/// <summary>
/// The news of the start page: the items of the client news feed, newest first. An item that a
/// later load finds and the one before did not is new: the load publishes those items
/// (<see cref="NewNewsItemsEvent"/>) and that there are new items (<see cref="NewNewsItemEvent"/>).
/// </summary>
public sealed class NewsfeedViewModel : ViewModelBase
{
    /// <summary>
    /// The server file of the client news feed (Atom 1.0).
    /// </summary>
    public const string FeedName = "/client/news/newsfeed.xml";

    private readonly INewsfeedDownloader m_downloader;
    private readonly IEventAggregator m_eventAggregator;
    private readonly IErrorSink m_errorSink;
    private bool m_isLoaded;
    private bool m_isFromCache;

    public NewsfeedViewModel(INewsfeedDownloader downloader, IEventAggregator eventAggregator, IErrorSink errorSink)
    {
        m_downloader = downloader;
        m_eventAggregator = eventAggregator;
        m_errorSink = errorSink;
        _ = Refresh();
    }

    public ObservableCollection<SyndicationItemContainer> Items { get; } = new();

    /// <summary>
    /// Whether the items shown were read from the cache (the server could not be asked).
    /// </summary>
    public bool IsFromCache
    {
        get => m_isFromCache;
        private set => UpdateProperty(ref m_isFromCache, value);
    }

    public async Task Refresh()
    {
        try
        {
            var (feed, isCache) = await m_downloader.DownloadFeed(FeedName).ConfigureAwait(true);
            var known = new HashSet<string>(Items.Select(i => i.Id));
            var items = feed.Items
                .Select(i => new SyndicationItemContainer(i, m_isLoaded && !known.Contains(i.Id)))
                .OrderByDescending(i => i.PublishDate)
                .ToList();
            Items.Clear();
            foreach (var item in items)
                Items.Add(item);
            IsFromCache = isCache;
            m_isLoaded = true;

            var newItems = items.Where(i => i.IsNew).ToList();
            if (newItems.Count > 0)
            {
                m_eventAggregator.GetEvent<NewNewsItemsEvent>().Publish(newItems);
                m_eventAggregator.GetEvent<NewNewsItemEvent>().Publish(true);
            }
        }
        catch (Exception ex)
        {
            m_errorSink.ReportError(ex, "Failed to load the news feed.");
        }
    }
}
