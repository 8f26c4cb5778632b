/*
 * One epoch of a zero-coupon setup: a start time plus an ordered collection of segments, with its
 * own channel id so a containing collection can name it.
 */
using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Document;
    using ZallaRen.DataSeries;
    using ZallaRen.Utilities;
    using ZallaRen.Common.Entities;

    public class ZeroCouponEpochSetting : PropertyChangedBase
    {
        private PointInTime m_start = PointInTime.Empty;

        [ManuscriptChannelsProperty]
        public ObservableCollection<ZeroCouponSegment> Segments { get; } = new ObservableCollection<ZeroCouponSegment>();

        public ZeroCouponEpochSetting()
        {
            // A fresh id per instance lets PropertyChangeListener tell epochs apart; paths name
            // each epoch by this id, not by its index.
            this.ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("The start time for the epoch", Default = "")]
        public PointInTime Start
        {
            get => this.m_start;
            set => this.UpdateProperty(ref this.m_start, value);
        }
    }
}
