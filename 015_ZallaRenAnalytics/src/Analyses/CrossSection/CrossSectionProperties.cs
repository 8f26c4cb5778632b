/*
 * Analysis-wide cross-section settings: three flags that control which observations and series
 * take part in the calculation and appear in the output, plus the nested container of operations.
 */
namespace ZallaRen.Analytics.Analyses.CrossSection
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class CrossSectionProperties : PropertyChangedBase
    {
        /// <summary>
        /// The three flags use UpdateProperty setters, and each attribute declares a default of
        /// true.
        /// </summary>
        private bool m_includeOnlyCommonValues;

        [ManuscriptProperty("Include only observations where there are valid values for all series", Default = true)]
        public bool IncludeOnlyCommonValues
        {
            get => m_includeOnlyCommonValues;
            set => this.UpdateProperty(ref m_includeOnlyCommonValues, value);
        }

        private bool m_excludeInputChannelsInOutput;

        [ManuscriptProperty("Do not include series used in calculations in the output", Default = true)]
        public bool ExcludeInputChannelsInOutput
        {
            get => m_excludeInputChannelsInOutput;
            set => this.UpdateProperty(ref m_excludeInputChannelsInOutput, value);
        }

        private bool m_includeNewSeriesAutomatically;

        [ManuscriptProperty("Include new series automatically", Default = true)]
        public bool IncludeNewSeriesAutomatically
        {
            get => m_includeNewSeriesAutomatically;
            set => this.UpdateProperty(ref m_includeNewSeriesAutomatically, value);
        }

        /// <summary>
        /// The container is get-only, created with the instance and marked
        /// ManuscriptNestedProperty, so operations are edited through Operations.Operations rather
        /// than by replacing this object.
        /// </summary>
        [ManuscriptNestedProperty]
        public CrossSectionOperations Operations { get; } = new CrossSectionOperations();
    }
}
