using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

#nullable enable

namespace ZallaRen.Analytics.Analyses.Slice
{
    /// <summary>
    /// Slice declaration
    /// </summary>
    public class SliceProperties : PropertyChangedBase
    {
        private SlicePeriod m_slicePeriod;
        private PointInTime m_calculationRangeStart;
        private PointInTime m_calculationRangeEnd;
        private bool m_useRebase;
        /// <summary>
        /// Rebased series start at this value. With 100, later values read as an index relative to
        /// the start.
        /// </summary>
        private double m_rebaseBaseValue = 100;
        private bool m_isLegacy;
        private bool m_matchByOrdinal;
        private bool m_availableInAll;

        /// <summary>
        /// The slice period
        /// </summary>
        [ManuscriptProperty("The slice period", Default = SlicePeriod.Year)]
        public SlicePeriod SlicePeriod
        {
            // SlicePeriod selects the standard slicing. The custom periods and points in time live
            // in the nested objects below.
            get { return m_slicePeriod; }
            set { UpdateProperty(ref m_slicePeriod, value, nameof(SlicePeriod)); }
        }

        /// <summary>
        /// The custom slices
        /// </summary>
        [ManuscriptNestedProperty]
        public SliceCustomProperties CustomProperties { get; } = new SliceCustomProperties();

        /// <summary>
        /// The custom points in time
        /// </summary>
        [ManuscriptNestedProperty]
        public SliceCustomPointsInTime CustomPointsInTime { get; } = new SliceCustomPointsInTime();

        /// <summary>
        /// The start point of the calculation range
        /// </summary>
        [ManuscriptProperty("Start of calculation range", Default = "")]
        public PointInTime CalculationRangeStart
        {
            // The field has no initialiser, so the value is null until it is set or loaded.
            get { return m_calculationRangeStart; }
            set { UpdateProperty(ref m_calculationRangeStart, value, nameof(CalculationRangeStart)); }
        }

        /// <summary>
        /// The end point of the calculation range
        /// </summary>
        [ManuscriptProperty("End of calculation range", Default = "")]
        public PointInTime CalculationRangeEnd
        {
            get { return m_calculationRangeEnd; }
            set { UpdateProperty(ref m_calculationRangeEnd, value, nameof(CalculationRangeEnd)); }
        }

        /// <summary>
        /// Determines if series should be rebased
        /// </summary>
        [ManuscriptProperty("Rebase the slices", Default = false)]
        public bool UseRebase
        {
            get { return m_useRebase; }
            set { UpdateProperty(ref m_useRebase, value, nameof(UseRebase)); }
        }

        /// <summary>
        /// Determines the rebase base value of for rebased series
        /// </summary>
        [ManuscriptProperty("The rebase start value", Default = 100d)]
        public double RebaseBaseValue
        {
            get { return m_rebaseBaseValue; }
            set { UpdateProperty(ref m_rebaseBaseValue, value, nameof(RebaseBaseValue)); }
        }

        /// <summary>
        /// For legacy files, always true
        /// </summary>
        [ManuscriptProperty("Is legacy", Default = false)]
        public bool IsLegacy
        {
            get { return m_isLegacy; }
            set { UpdateProperty(ref m_isLegacy, value, nameof(IsLegacy)); }
        }

        /// <summary>
        /// If the requested slices should be matched by oridinal instead of being matched by date, relevant when MonthlyDuplicatedAtEnd is used
        /// </summary>
        [ManuscriptProperty("Match mode", Default = false)]
        public bool MatchByOrdinal
        {
            // Match by position rather than by date.
            get { return m_matchByOrdinal; }
            set { UpdateProperty(ref m_matchByOrdinal, value, nameof(MatchByOrdinal)); }
        }

        /// <summary>
        /// Filter slices by availability by all series in collection
        /// </summary>
        [ManuscriptProperty("Points in all series", Default = false)]
        public bool AvailableInAll
        {
            get { return m_availableInAll; }
            set { UpdateProperty(ref m_availableInAll, value, nameof(AvailableInAll)); }
        }
    }
}
