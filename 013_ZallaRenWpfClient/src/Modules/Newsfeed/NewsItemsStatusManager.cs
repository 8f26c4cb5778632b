using Prism.Events;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.Newsfeed;

/// <summary>
/// The status bar item that shows whether there are news items the user has not seen
/// (<see cref="NewNewsItemEvent"/>).
/// </summary>
public sealed class NewsItemsStatusManager : ViewModelBase
{
    private bool m_hasNewItems;

    public NewsItemsStatusManager(IEventAggregator eventAggregator)
    {
        eventAggregator.GetEvent<NewNewsItemEvent>().Subscribe(value => HasNewItems = value, true);
    }

    public bool HasNewItems
    {
        get => m_hasNewItems;
        private set => UpdateProperty(ref m_hasNewItems, value);
    }
}
