/*
 * Keeps a list of channel view properties in step with the series collection of one zero-coupon
 * segment, in both directions. The constructor fills the list from the segment's included series
 * before it subscribes to either collection. After that, each change handler claims a shared
 * in-progress flag while it copies a change into the other collection, so the copied change does
 * not echo back. The categorize command moves the selected channels' series from this segment to
 * the epoch's segment of the chosen type inside one undo transaction. Drop transactions are passed
 * on to the parent zero-rate view properties.
 */
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.ZeroRate;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// ViewProperties for ZeroRate segments.
    /// </summary>
    public sealed class ZeroRateSegmentViewProperties : ZallaRen.AnalyticsProperties.PropertyChangedBase, IDropTransactionProvider
    {
        private readonly ZeroCouponEpochSetting m_epoch;
        private readonly IManuscriptDataViewModel m_document;
        private readonly ZeroRateViewProperties m_zeroRateViewProperties;
        private readonly ObservableCollection<ZeroRateChannelViewProperties> m_allChannels;
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();

        public ZeroRateSegmentViewProperties(IManuscriptDataViewModel document, ZeroRateViewProperties zeroRateViewProperties, ObservableCollection<ZeroRateChannelViewProperties> allChannels, ZeroCouponSegment segment, ZeroCouponEpochSetting epoch)
        {
            Segment = segment ?? throw new ArgumentNullException(nameof(segment));
            m_allChannels = allChannels ?? throw new ArgumentNullException(nameof(allChannels));            

            // The list is filled before the handlers are attached below, so these first adds do
            // not write series back into the segment. Segment and m_allChannels must already be
            // set at this point.
            PopulateFromSegment();
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            m_zeroRateViewProperties = zeroRateViewProperties;
            m_epoch = epoch ?? throw new ArgumentNullException(nameof(epoch));
            FillDownHandler = new FillDownHandler<ZeroRateChannelViewProperties>(document);
            CategorizeChannelCommand = new DelegateCommand<ZeroCouponSegmentType?>(ExecuteCategorizeChannel);
            Segment.SeriesCollection.CollectionChanged += HandleSeriesCollectionChanged;
            m_segmentChannels.CollectionChanged += HandleCollectionChanged;
        }

        /// <summary>
        /// Set from outside. ExecuteCategorizeChannel casts every element to
        /// ZeroRateChannelViewProperties.
        /// </summary>
        public IList SelectedItems
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the same instances as m_allChannels, limited to channels that have a series in
        /// this segment. It is exposed through Channels.
        /// </summary>
        private readonly ObservableCollection<ZeroRateChannelViewProperties> m_segmentChannels = new ObservableCollection<ZeroRateChannelViewProperties>();

        private void PopulateFromSegment()
        {
            // Excluded series get no channel. A series whose channel id is not in m_allChannels is
            // skipped. SingleOrDefault throws if two channels share the id.
            foreach (var item in Segment.SeriesCollection.Where(a => a.IsIncluded))
            {
                var channel = m_allChannels.SingleOrDefault(c => c.AnalysisChannelId == item.ChannelId);

                if (channel != null)
                {
                    m_segmentChannels.Add(channel);
                }
            }
        }

        private void HandleSeriesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // While HandleCollectionChanged holds the flag, the series it adds or removes arrive
            // here and are ignored.
            if (m_isDoingInternalUpdates.IsClaimed)
            {
                return;
            }
            using (m_isDoingInternalUpdates.Claim())
            {
                // Only Add and Remove are mirrored. Replace, Move and Reset change nothing, but
                // HasItems is still raised. Added series are not filtered on IsIncluded here.
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    foreach (var item in e.NewItemsOrEmpty<ZeroCouponInputSeriesDefinition>())
                    {
                        var channel = m_allChannels.SingleOrDefault(c => c.AnalysisChannelId == item.ChannelId);

                        if (channel != null)
                        {
                            m_segmentChannels.Add(channel);
                        }
                    }
                }
                else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    foreach (var item in e.OldItemsOrEmpty<ZeroCouponInputSeriesDefinition>())
                    {
                        // The lookup is made in this segment's list, so a channel that was never
                        // shown is ignored.
                        var channel = m_segmentChannels.SingleOrDefault(c => c.AnalysisChannelId == item.ChannelId);

                        if (channel != null)
                        {
                            m_segmentChannels.Remove(channel);
                        }
                    }
                }
                OnPropertyChanged(nameof(HasItems));
            }
        }

        /// <summary>
        /// Copies user edits of the channel list into the segment. Each series change it makes
        /// comes back to HandleSeriesCollectionChanged while the flag is claimed.
        /// </summary>
        private void HandleCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (m_isDoingInternalUpdates.IsClaimed)
            {
                return;
            }
            using (m_isDoingInternalUpdates.Claim())
            {
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    // Every channel added in one event is evaluated for this segment's type before
                    // its series is appended with IsIncluded set to true.
                    var segmentType = Segment.SegmentType;
                    foreach (var item in e.NewItemsOrEmpty<ZeroRateChannelViewProperties>())
                    {
                        item.EvaluateAutomaticValues(segmentType);

                        Segment.SeriesCollection.Add(new ZeroCouponInputSeriesDefinition
                        {
                            ChannelId = item.AnalysisChannelId,
                            IsIncluded = true,
                        });
                    }
                }
                else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    foreach (var item in e.OldItemsOrEmpty<ZeroRateChannelViewProperties>())
                    {
                        // ToArray takes a snapshot before removal starts. All series with the
                        // channel id are removed, including excluded ones.
                        var items = Segment.SeriesCollection.Where(a => a.ChannelId == item.AnalysisChannelId).ToArray();
                        foreach (var toRemove in items)
                        {
                            Segment.SeriesCollection.Remove(toRemove);
                        }
                    }
                }
                OnPropertyChanged(nameof(HasItems));
            }
        }


        public ICommand CategorizeChannelCommand
        {
            get;
        }

        /// <summary>
        /// For example, with two channels selected and type Swap (if such a member exists), each
        /// series is removed here and added to the epoch's single Swap segment. None only removes
        /// it.
        /// </summary>
        private void ExecuteCategorizeChannel(ZeroCouponSegmentType? segmentType)
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }
            using (var transaction = new ManuscriptViewModelUndoTransaction(m_document, "Change of rate categorization"))
            {
                // The selection is copied before any change. Each removal below runs
                // HandleSeriesCollectionChanged, which takes the channel out of m_segmentChannels.
                var items = new ZeroRateChannelViewProperties[SelectedItems.Count];
                for (int iii = 0; iii < items.Length; ++iii)
                {
                    items[iii] = (ZeroRateChannelViewProperties)SelectedItems[iii];
                }
                foreach (var item in items)
                {
                    string channelId = item.AnalysisChannelId;
                    // A null segment type evaluates the automatic values as the FRA (IMM, deposits) segment.
                    item.EvaluateAutomaticValues(segmentType ?? ZeroCouponSegmentType.FraImm);

                    // First throws if this segment has no series for the channel.
                    var seriesDef = Segment.SeriesCollection.First(a => a.ChannelId == channelId);
                    Segment.SeriesCollection.Remove(seriesDef);

                    // None only takes the series out of this segment and adds it to no
                    // other. Any other type needs exactly one matching segment in the epoch, or
                    // Single throws.
                    if (segmentType != ZeroCouponSegmentType.None)
                    {
                        var otherSegment = m_epoch.Segments.Single(a => a.SegmentType == segmentType);
                        otherSegment.SeriesCollection.Add(new ZeroCouponInputSeriesDefinition() { IsIncluded = true, ChannelId = channelId });
                    }
                }
                // Commit is reached only when every item moved without an exception.
                transaction.Commit();
            }
        }

        /// <summary>
        /// The drop provider holds no transaction of its own. Begin, abort and commit go to the
        /// shared zero-rate view properties, so a move between segments is one drag operation.
        /// </summary>
        void IDropTransactionProvider.BeginTransaction()
        {
            m_zeroRateViewProperties.BeginDrag("Moved series");
        }

        void IDropTransactionProvider.AbortTransaction()
        {
            m_zeroRateViewProperties.AbortDrag();
        }

        void IDropTransactionProvider.CommitTransaction()
        {
            m_zeroRateViewProperties.CommitDrag();
        }

        public ZeroCouponSegmentType SegmentType
        {
            get
            {
                return Segment.SegmentType;
            }
        }

        public ZeroCouponSegment Segment
        {
            get;
        }

        public IEnumerable<ZeroRateChannelViewProperties> Channels
        {
            get
            {
                return m_segmentChannels;
            }
        }

        /// <summary>
        /// Computed on every read. The change handlers raise its notification after each change
        /// they handle.
        /// </summary>
        public bool HasItems
        {
            get
            {
                return m_segmentChannels.Count > 0;
            }
        }

        public FillDownHandler<ZeroRateChannelViewProperties> FillDownHandler
        {
            get;
        }

        public ZeroRateChannelViewProperties CurrentItem
        {
            get; set;
        }
    }
}
