using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.Slice
{
    /// <summary>
    /// Container for defining custom points in time
    /// </summary>
    public sealed class SliceCustomPointsInTime : PropertyChangedBase
    {
        private int m_observationCount = 12;
        private ObservationsCountUseType m_countUsageType;

        /// <summary>
        /// Creates a new instance of the <see cref="SliceCustomPointsInTime"/> class.
        /// </summary>
        public SliceCustomPointsInTime()
        {
            // Created once behind a getter-only property, so bindings to it stay valid. Callers
            // change its contents rather than replace it.
            PointsInTime = new ObservableCollection<CustomPointInTimeProperties>();
        }

        /// <summary>
        /// The points in time
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<CustomPointInTimeProperties> PointsInTime { get; }

        /// <summary>
        /// Number of observations to use, with the type interpretation of the start point
        /// </summary>
        [ManuscriptProperty("The observation count to use in conjunction with the defined points in time", Default = 12)]
        public int ObservationCount
        {
            // Read together with CountUsageType. The count is taken relative to each defined point
            // in time, for example 12 observations after it.
            get { return m_observationCount; }
            set { UpdateProperty(ref m_observationCount, value, nameof(ObservationCount)); }
        }

        /// <summary>
        /// Describes how the observation count property should be interpreted
        /// </summary>
        [ManuscriptProperty("How the observation count property should be interpreted", Default = ObservationsCountUseType.After)]
        public ObservationsCountUseType CountUsageType
        {
            get { return m_countUsageType; }
            set { UpdateProperty(ref m_countUsageType, value, nameof(CountUsageType)); }
        }
    }
}
