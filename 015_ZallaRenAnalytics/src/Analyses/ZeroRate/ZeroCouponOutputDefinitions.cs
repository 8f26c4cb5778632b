/*
 * Container of output definitions whose collection PropertyChangeListener watches as channels,
 * naming each output by its ChannelId.
 */
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class ZeroCouponOutputDefinitions : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<ZeroCouponOutputDefinition> Outputs { get; } = new ObservableCollection<ZeroCouponOutputDefinition>();
    }
}
