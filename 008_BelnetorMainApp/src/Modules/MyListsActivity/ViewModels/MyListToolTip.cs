/*
 * Builds the tooltip view model for one list: it shows at most 20 channels, reports whether more
 * exist and phrases the remainder as a count. Channels, IsListTruncated and TruncatedText are all
 * computed on each read, so the constructor subscribes to the channel collection to tell bindings
 * when to read them again.
 */
namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
    using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
    using ZallaRen.AnalyticsProperties.Lists;
    using ZallaRen.FileStorage;
    using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
    using System.Collections.Generic;
    using System.Linq;

    public class MyListToolTip : FileViewModelBase
    {
        private MyListViewProperties m_listProperties;
        private const int MaxItemsInToolTip = 20;

        public MyListToolTip(MyListViewProperties listProperties, string regionKeyDescription, FileMetadata metadata) : base(null)
        {
            this.Metadata = metadata;
            this.m_listProperties = listProperties;
            this.RegionKeyDescription = regionKeyDescription;
            // Any add, remove or reset on the channel collection changes the count or items that
            // all three derived properties read, so each one is announced.
            this.m_listProperties.Channels.CollectionChanged += (o, e) =>
            {
                this.OnPropertyChanged(nameof(this.Channels));
                this.OnPropertyChanged(nameof(this.IsListTruncated));
                this.OnPropertyChanged(nameof(this.TruncatedText));
            };
        }

        public MyListViewProperties ListProperties
        {
            get => m_listProperties;
            set => UpdateProperty(ref m_listProperties, value);
        }

        public IEnumerable<ListChannelProperties> Channels => this.ListProperties.Channels.Take(MaxItemsInToolTip);

        public bool IsListTruncated => this.ListProperties.Channels.Count > MaxItemsInToolTip;

        /// <summary>
        /// With 25 channels this gives "And 5 more items..."; with 20 or fewer the number is zero
        /// or negative, so this text belongs alongside IsListTruncated being true.
        /// </summary>
        public string TruncatedText => $"And {ListProperties.Channels.Count - MaxItemsInToolTip} more items...";

        public string RegionKeyDescription { get; }
    }
}
