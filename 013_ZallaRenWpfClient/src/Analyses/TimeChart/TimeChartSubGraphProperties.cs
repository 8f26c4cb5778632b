/*
 * Holds per-subgraph time chart settings on top of the shared graph settings, and raises change
 * notifications for the series and for the HasSeries flag that is derived from it.
 */
using ZallaRen.DataSeries;
using ZallaRen.Analytics.Document;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public class TimeChartSubGraphProperties : TimeChartGraphProperties
    {
        public TimeChartSubGraphProperties(double defaultLineWidth, double defaultMarkerSize)
                : base(defaultLineWidth, defaultMarkerSize)
        {
        }

        [PresentationProperty]
        public int AutoSortOrder { get; set; }

        private Series m_series;

        public bool HasSeries
        {
            get { return (m_series != null); }
        }

        [PresentationProperty]
        public Series Series
        {
            get { return m_series; }
            set
            {
                // Assigning the same reference again does nothing, so no notification fires.
                if (m_series != value)
                {
                    // True only when the series goes from null to set or from set to null;
                    // swapping one series for another leaves HasSeries unchanged, so only Series
                    // is announced.
                    var hadSeries = (m_series == null) || (value == null);

                    m_series = value;
                    OnPropertyChanged("Series");

                    if (hadSeries)
                    {
                        OnPropertyChanged("HasSeries");
                    }
                }
            }
        }

        [PresentationProperty]
        public string ListId { get; set; }

        [ManuscriptProperty("Input channel id", Default = null)]
        public string InputChannelId { get; set; }

        private AxisValueLabelProperties m_axisLabel;

        [ManuscriptNestedProperty]
        public AxisValueLabelProperties AxisLabel
        {
            get { return m_axisLabel; }
            // Goes through the base UpdateProperty helper under the name "AxisLabel".
            set { UpdateProperty(ref m_axisLabel, value, "AxisLabel"); }
        }
    }
}
