using System.Collections.Generic;
using Prism.Events;

namespace ZallaRen.WpfClient.Modules.Newsfeed;

/// <summary>
/// The news items that a load of the feed found new.
/// </summary>
public sealed class NewNewsItemsEvent : PubSubEvent<IEnumerable<SyndicationItemContainer>>
{
}
