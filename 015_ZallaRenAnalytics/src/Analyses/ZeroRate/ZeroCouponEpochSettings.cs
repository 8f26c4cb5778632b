/*
 * Top-level container of epochs; the channels attribute makes PropertyChangeListener watch the
 * collection and name each epoch by its ChannelId.
 */
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class ZeroCouponEpochSettings : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<ZeroCouponEpochSetting> Epochs { get; } = new ObservableCollection<ZeroCouponEpochSetting>();
    }
}
