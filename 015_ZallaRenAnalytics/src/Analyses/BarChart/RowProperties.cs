/*
 * Per-row channel settings with an optional point in time and a presentation index, both set
 * through UpdateProperty.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class RowProperties : ChannelPropertiesBase, IOrderedChannelProperties
    {
        private PointInTime m_pointInTime = PointInTime.Empty;
        private int m_index;

        /// <summary>
        /// Starts as PointInTime.Empty with a declared Default of an empty string, and is flagged
        /// to persist only when other settings change.
        /// </summary>
        [ManuscriptProperty("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
        public PointInTime PointInTime
        {
            get { return m_pointInTime; }
            set { UpdateProperty(ref m_pointInTime, value); }
        }

        [PresentationProperty]
        public int Index
        {
            get { return m_index; }
            set { UpdateProperty(ref m_index, value); }
        }
    }
}
