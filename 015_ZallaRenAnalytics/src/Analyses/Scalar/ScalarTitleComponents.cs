/*
 * Holds the ordered, observable list of ScalarTitleComponent items, created by an initializer and
 * exposed read-only so only its contents change.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public class ScalarTitleComponents : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<ScalarTitleComponent> TitleComponents { get; } = new ObservableCollection<ScalarTitleComponent>();
    }
}
