/*
 * Holds sub-graph display settings on top of the base graph properties: a sort order, an input
 * channel id, a nested axis label and a series reference. Replacing the series raises a Series
 * change notice, plus a HasSeries notice when its null status flips.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class TimeChartSubGraphProperties : TimeChartGraphProperties
    {
        public TimeChartSubGraphProperties(double defaultLineWidth, double defaultMarkerSize)
            : base(defaultLineWidth, defaultMarkerSize)
        {
        }

        [PresentationProperty]
        public int AutoSortOrder { get; set; }

        public bool HasSeries => (object)m_series != null;

        [PresentationProperty]
        public Series Series
        {
            get => m_series;
            set
            {
                // The object casts make this a reference comparison that skips any equality
                // overload on Series, so assigning the same instance raises no notice.
                if ((object)m_series != (object)value)
                {
                    // This is read before the assignment: going from null to A or from A to null
                    // flips HasSeries, but going from A to B does not.
                    bool hasSeriesChanged = ((object)m_series == null || (object)value == null);
                    m_series = value;
                    OnPropertyChanged(nameof(Series));

                    if (hasSeriesChanged)
                        OnPropertyChanged(nameof(HasSeries));
                }
            }
        }

        [ManuscriptProperty("Input channel id", Default = null)]
        public string InputChannelId { get; set; }

        [ManuscriptNestedProperty]
        public AxisValueLabelProperties AxisLabel
        {
            get => m_axisLabel;
            set => UpdateProperty(ref m_axisLabel, value, nameof(AxisLabel));
        }

        private Series m_series;
        private AxisValueLabelProperties m_axisLabel;
    }
}
