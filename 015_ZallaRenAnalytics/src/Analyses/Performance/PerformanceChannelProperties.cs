/*
 * Holds the performance analysis settings: each channel picks a PerformanceMethod, and the
 * analysis as a whole picks a change period, a number of periods and a specific point in time.
 */
using ZallaRen.Utilities;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Performance
{
    /// <summary>
    /// Per-channel performance settings; the declared default is Percentage, and the field starts
    /// at that value.
    /// </summary>
    public class PerformanceChannelProperties : ListChannelBase
    {
        private PerformanceMethod m_method = PerformanceMethod.Percentage;
        [ManuscriptProperty("Performance method", Default = PerformanceMethod.Percentage)]
        public PerformanceMethod Method
        {
            get { return m_method; }
            set { UpdateProperty(ref m_method, value); }
        }
    }



    /// <summary>
    /// NumberOfPeriods starts at 1 and SpecificTime at PointInTime.Empty, while ChangePeriod starts
    /// at its enum's zero value.
    /// </summary>
    public class PerformanceProperties : PropertyChangedBase
    {
        private ChangePeriod m_changePeriod;
        private int m_numberOfPeriods = 1;
        private PointInTime m_specificTime = PointInTime.Empty;

        /// <summary>
        /// DirectsOtherProperties is set on ChangePeriod alone among these settings.
        /// </summary>
        [ManuscriptProperty("Change peroid", Default = ChangePeriod.None, DirectsOtherProperties = true)]
        public ChangePeriod ChangePeriod
        {
            get { return m_changePeriod; }
            set { UpdateProperty(ref m_changePeriod, value); }
        }

        [ManuscriptProperty("Number of peroids", Default = 1)]
        public int NumberOfPeriods
        {
            get { return m_numberOfPeriods; }
            set { UpdateProperty(ref m_numberOfPeriods, value); }
        }

        /// <summary>
        /// The declared default is written as an empty string, while the field starts at
        /// PointInTime.Empty.
        /// </summary>
        [ManuscriptProperty("Specific time value", Default = "")]
        public PointInTime SpecificTime
        {
            get { return m_specificTime; }
            set { UpdateProperty(ref m_specificTime, value); }
        }
    }

}
