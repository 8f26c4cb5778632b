/*
 * Analysis-wide cross-variance settings: the method, which defaults to Covariance, whether only
 * observations valid in all series are used, and an optional start and end for the calculation
 * range.
 */
using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.CrossVariance
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.DataSeries;
    using ZallaRen.Utilities;
    using ZallaRen.Common.Entities;

    public class CrossVarianceProperties : PropertyChangedBase
    {
        /// <summary>
        /// The field initialiser repeats the attribute's default, so a new instance already matches
        /// the saved default.
        /// </summary>
        private CrossVarianceMethod m_method = CrossVarianceMethod.Covariance;

        [ManuscriptProperty("The method used for cross variance", Default = CrossVarianceMethod.Covariance)]
        public CrossVarianceMethod Method
        {
            get => m_method;
            set => this.UpdateProperty(ref m_method, value);
        }

        /// <summary>
        /// The field starts true to match its declared default, so a new instance uses only
        /// observations valid in all series.
        /// </summary>
        private bool m_includeOnlyCommonValues = true;

        [ManuscriptProperty("Include only observations where there are valid values for all series", Default = true)]
        public bool IncludeOnlyCommonValues
        {
            get => m_includeOnlyCommonValues;
            set => this.UpdateProperty(ref m_includeOnlyCommonValues, value);
        }

        /// <summary>
        /// Start and End begin as PointInTime.Empty, which matches the empty-string default in
        /// their attributes.
        /// </summary>
        private PointInTime m_start = PointInTime.Empty;

        [ManuscriptProperty("Start range for the calculation", Default = "")]
        public PointInTime Start
        {
            get => m_start;
            set => this.UpdateProperty(ref m_start, value);
        }

        private PointInTime m_end = PointInTime.Empty;

        [ManuscriptProperty("End range for the calculation", Default = "")]
        public PointInTime End
        {
            get => m_end;
            set => this.UpdateProperty(ref m_end, value);
        }
    }
}
