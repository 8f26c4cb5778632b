using System;
using System.Linq;
using System.ServiceModel.Syndication;

namespace ZallaRen.WpfClient.Modules.Newsfeed;

/// <summary>
/// One item of the news feed as the start page shows it: its title, summary, link and date, and
/// whether it is new since the feed was last shown.
/// </summary>
public sealed class SyndicationItemContainer
{
    public SyndicationItemContainer(SyndicationItem item, bool isNew)
    {
        Item = item;
        IsNew = isNew;
    }

    public SyndicationItem Item { get; }

    public bool IsNew { get; }

    public string Id => Item.Id;

    public string? Title => Item.Title?.Text;

    public string? Summary => Item.Summary?.Text;

    public Uri? Link => Item.Links.FirstOrDefault()?.Uri;

    /// <summary>
    /// When the item was published; an Atom entry without a publication date: when it was last updated.
    /// </summary>
    public DateTimeOffset PublishDate => Item.PublishDate != default ? Item.PublishDate : Item.LastUpdatedTime;
}
