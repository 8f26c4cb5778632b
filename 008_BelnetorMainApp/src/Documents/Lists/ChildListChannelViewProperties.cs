/*
 * Exposes a child list channel's expression for editing, showing the default expression whenever
 * none is stored. It also identifies the channel as a time series entity, using the visible
 * expression as its primary name.
 */
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Documents.Lists
{
    public class ChildListChannelViewProperties : ChildListChannelProperties, IEntityIdentifier
    {
        private ChildListViewProperties m_owner;

        public ChildListChannelViewProperties()
        {
            // Chained notifications: an error change re-raises Expression, and that in turn
            // re-raises VisibleExpression, so bindings re-read both.
            Observe(nameof(ExpressionError), () => OnPropertyChanged(nameof(Expression)));
            Observe(nameof(Expression), () => OnPropertyChanged(nameof(VisibleExpression)));
        }

        public string VisibleExpression
        {
            get => Expression ?? DefaultExpression;
            // Entering the default stores null, so the getter then shows the default.
            set => Expression = value == DefaultExpression ? null : value;
        }

        public ChildListViewProperties Owner
        {
            get => m_owner;
            set => UpdateProperty(ref m_owner, value);
        }

        public string PrimaryName => VisibleExpression;

        public string EntityType => "TimeSeries";
    }
}
