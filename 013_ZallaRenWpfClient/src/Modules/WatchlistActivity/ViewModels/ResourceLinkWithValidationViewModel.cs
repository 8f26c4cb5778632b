using System;
using System.ComponentModel;
using ZallaRen.Analytics.Watchlist;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity.ViewModels
{
    /// <summary>
    /// A related document of a watchlist item as edited: its link, which must be a valid URI, and
    /// its description.
    /// </summary>
    public sealed class ResourceLinkWithValidationViewModel : IDataErrorInfo
    {
        public ResourceLinkWithValidationViewModel(ResourceLink resource)
        {
            Link = resource.Uri.OriginalString;
            Description = resource.Description;
        }

        public string Link { get; set; }

        public string Description { get; set; }

        public ResourceLink ToResourceLink() => new ResourceLink(new Uri(Link, UriKind.RelativeOrAbsolute), Description);

        public string Error => this[nameof(Link)];

        public string this[string columnName] =>
            columnName == nameof(Link) && !Uri.IsWellFormedUriString(Link, UriKind.RelativeOrAbsolute) ? "The link is not valid." : null;
    }
}
