using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.Slice
{
    public partial class SliceProperties : PropertyChangedBase
    {
        #pragma warning disable 0169, 0414, 0649
        private SlicePeriod m_slicePeriod;
        #pragma warning restore 0169, 0414, 0649

        /// <summary>
        /// Gets or sets the slice period.
        /// </summary>
        [ManuscriptProperty("The slice period", Default = SlicePeriod.Year)]
        public SlicePeriod SlicePeriod
        {
            get => m_slicePeriod;
            // UpdateProperty comes from PropertyChangedBase and takes the field by ref so it can
            // assign it and raise change notification for this property.
            set => UpdateProperty(ref m_slicePeriod, value);
        }

        #pragma warning disable 0169, 0414, 0649
        /// <summary>
        /// PointInTime.Empty, not null, is the unset start, matching the empty-string Default in
        /// the attribute, so readers can compare against Empty without a null check.
        /// </summary>
        private PointInTime m_calculationRangeStart = PointInTime.Empty;
        #pragma warning restore 0169, 0414, 0649

        /// <summary>
        /// Gets or sets the calculation start point.
        /// </summary>
        [ManuscriptProperty("Start of calculation range", Default="")]
        public PointInTime CalculationRangeStart
        {
            get => m_calculationRangeStart;
            set => UpdateProperty(ref m_calculationRangeStart, value);
        }

        #pragma warning disable 0169, 0414, 0649
        /// <summary>
        /// Starts as PointInTime.Empty like the start point; either end of the range may stay unset
        /// independently of the other.
        /// </summary>
        private PointInTime m_calculationRangeEnd = PointInTime.Empty;
        #pragma warning restore 0169, 0414, 0649

        /// <summary>
        /// Gets or sets the calculation end point.
        /// </summary>
        [ManuscriptProperty("End of calculation range", Default="")]
        public PointInTime CalculationRangeEnd
        {
            get => m_calculationRangeEnd;
            set => UpdateProperty(ref m_calculationRangeEnd, value);
        }

        #pragma warning disable 0169, 0414, 0649
        private bool m_useRebase;
        #pragma warning restore 0169, 0414, 0649

        /// <summary>
        /// Gets or sets a value indicating whether to use rebase.
        /// </summary>
        [ManuscriptProperty("Rebase the slices", Default = false)]
        public bool UseRebase
        {
            get => m_useRebase;
            set => UpdateProperty(ref m_useRebase, value);
        }

        #pragma warning disable 0169, 0414, 0649
        /// <summary>
        /// The field initializer and the attribute Default both hold 100.0; change them together or
        /// a fresh instance and the declared default will disagree.
        /// </summary>
        private double m_rebaseBaseValue = 100.0d;
        #pragma warning restore 0169, 0414, 0649

        /// <summary>
        /// Gets or sets the rebase base value
        /// </summary>
        [ManuscriptProperty("The rebase start value", Default = 100.0d)]
        public double RebaseBaseValue
        {
            get => m_rebaseBaseValue;
            set => UpdateProperty(ref m_rebaseBaseValue, value);
        }

        #pragma warning disable 0169, 0414, 0649
        private bool m_isLegacy;
        #pragma warning restore 0169, 0414, 0649

        /// <summary>
        /// Gets or sets a value indicating whether the legacy mode is used.
        /// </summary>
        [ManuscriptProperty("Is legacy", Default = false)]
        public bool IsLegacy
        {
            get => m_isLegacy;
            set => UpdateProperty(ref m_isLegacy, value);
        }

        #pragma warning disable 0169, 0414, 0649
        private bool m_matchByOrdinal;
        #pragma warning restore 0169, 0414, 0649

        /// <summary>
        /// Gets or sets a value indicating whether to match the slices by ordinal.
        /// </summary>
        [ManuscriptProperty("Match mode", Default = false)]
        public bool MatchByOrdinal
        {
            get => m_matchByOrdinal;
            set => UpdateProperty(ref m_matchByOrdinal, value);
        }

        #pragma warning disable 0169, 0414, 0649
        private bool m_availableInAll;
        #pragma warning restore 0169, 0414, 0649

        /// <summary>
        /// Gets or sets a value indicating whether to create points where all series have values.
        /// </summary>
        [ManuscriptProperty("Points in all series", Default = false)]
        public bool AvailableInAll
        {
            get => m_availableInAll;
            set => UpdateProperty(ref m_availableInAll, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show legacy quarter.
        /// </summary>
        [ObservableProperty]
        [property: ManuscriptProperty("Show legacy quarter", Default = false)]
        private bool m_showLegacyQuarter;

        /// <summary>
        /// Gets or sets a value indicating whether to use additive rebase.
        /// </summary>
        [ObservableProperty]
        [property: ManuscriptProperty("Additive rebase", Default = false)]
        private bool m_additiveRebase;

        /// <summary>
        /// Gets or sets a slice source id.
        /// </summary>
        [ObservableProperty]
        [property: ManuscriptProperty("Series slice source id", Default = "")]
        private string m_seriesSliceSourceId;

        /// <summary>
        /// Nested property objects are created once and exposed get-only, so callers change their
        /// contents but can never replace or null the instance.
        /// </summary>
        [ManuscriptNestedProperty]
        public SliceCustomProperties CustomProperties { get; } = new SliceCustomProperties();

        [ManuscriptNestedProperty]
        public SliceCustomPointsInTime CustomPointsInTime { get; } = new SliceCustomPointsInTime();
    }
}
