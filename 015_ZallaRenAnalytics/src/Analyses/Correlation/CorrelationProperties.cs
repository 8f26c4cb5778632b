/*
 * Analysis-wide correlation settings: an estimation sample range bounded by two PointInTime
 * values, and a lag window running from StartLag to EndLag.
 */
using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.Correlation
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.DataSeries;
    using ZallaRen.Utilities;
    using ZallaRen.Common.Entities;

    public class CorrelationProperties : PropertyChangedBase
    {
        /// <summary>
        /// Both range bounds start at PointInTime.Empty, which matches the empty-string default
        /// declared in their attributes.
        /// </summary>
        private PointInTime m_calculationRangeStart = PointInTime.Empty;

        [ManuscriptProperty("Start of estimation sample range", Default = "")]
        public PointInTime CalculationRangeStart
        {
            get => m_calculationRangeStart;
            set => this.UpdateProperty(ref m_calculationRangeStart, value);
        }

        private PointInTime m_calculationRangeEnd = PointInTime.Empty;


        [ManuscriptProperty("End of estimation sample range", Default = "")]
        public PointInTime CalculationRangeEnd
        {
            get => m_calculationRangeEnd;
            set => this.UpdateProperty(ref m_calculationRangeEnd, value);
        }

        /// <summary>
        /// The lag defaults, -4 and 4, give a window centred on zero lag. The field values and the
        /// attribute defaults are kept equal, and nothing here checks StartLag against EndLag.
        /// </summary>
        private int m_startLag = -4;

        [ManuscriptProperty("The start lag", Default = -4)]
        public int StartLag
        {
            get => m_startLag;
            set => this.UpdateProperty(ref m_startLag, value);
        }

        private int m_endLag = 4;

        [ManuscriptProperty("The end lag", Default = 4)]
        public int EndLag
        {
            get => m_endLag;
            set => this.UpdateProperty(ref m_endLag, value);
        }
    }
}
