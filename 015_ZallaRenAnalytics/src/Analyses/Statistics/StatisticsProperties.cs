using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.Statistics
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.DataSeries;
    using ZallaRen.Utilities;
    using ZallaRen.Common.Entities;

    /// <summary>
    /// Properties for the statistics element.
    /// </summary>
    public class StatisticsProperties : PropertyChangedBase
    {
        #region Fields
        /// <summary>
        /// Empty means no range was set for this bound.
        /// </summary>
        private PointInTime m_calculationRangeStart = PointInTime.Empty;
        private PointInTime m_calculationRangeEnd = PointInTime.Empty;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the start date of the period of time to do the statistical calculations on.
        /// </summary>
        /// <value>
        /// The calculation range start.
        /// </value>
        [ManuscriptProperty("Start of calculation range", Default = "")]
        public PointInTime CalculationRangeStart
        {
            get
            {
                return this.m_calculationRangeStart;
            }

            set
            {
                // Start and end are stored independently; nothing here checks that start comes
                // before end.
                this.UpdateProperty(ref this.m_calculationRangeStart, value);
            }
        }

        /// <summary>
        /// Gets or sets the end date of the period of time to do the statistical calculations on.
        /// </summary>
        /// <value>
        /// The calculation range end.
        /// </value>
        [ManuscriptProperty("End of calculation range", Default = "")]
        public PointInTime CalculationRangeEnd
        {
            get
            {
                return this.m_calculationRangeEnd;
            }

            set
            {
                this.UpdateProperty(ref this.m_calculationRangeEnd, value);
            }
        }
        #endregion
    }
}
