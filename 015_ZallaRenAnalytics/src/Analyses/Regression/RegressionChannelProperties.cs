namespace ZallaRen.Analytics.Analyses.Regression
{
    using System;

    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    /// <summary>
    /// Properties for regression channels
    /// </summary>
    public class RegressionChannelProperties : PropertyChangedBase
    {
        /// <summary>
        /// A value indicating whether the series will be include in the regression calculation or not.
        /// </summary>
        private bool m_includeInRegressionCalculation;

        /// <summary>
        /// A value indicating whether the series is a dependent series or not.
        /// </summary>
        private bool m_isDependentSeries;

        /// <summary>
        /// A value indicating whether to take differentials or not.
        /// </summary>
        private bool m_calculateDiff;

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether to include this time series in the regression or not.
        /// </summary>
        [ManuscriptProperty("Include in regression setting", Default=false)]
        public bool IncludeInRegressionCalculation
        {
            get
            {
                return this.m_includeInRegressionCalculation;
            }

            set
            {
                // As in the other setters here, UpdateProperty stores the value and announces the
                // change in one step.
                this.UpdateProperty(ref this.m_includeInRegressionCalculation, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a dependent series.
        /// </summary>
        [ManuscriptProperty("Include in regression as dependent setting", Default = false)]
        public bool IsDependentSeries
        {
            get
            {
                return this.m_isDependentSeries;
            }

            set
            {
                this.UpdateProperty(ref this.m_isDependentSeries, value);
            }
        }

        /// <summary>
        /// Gets or sets the lag specification range.
        /// </summary>
        [ManuscriptProperty("Expression representing the range of lags to use for the channel", Default = "0")]
        public string LagRangeSpecification
        {
            get
            {
                // The backing field starts at "0", matching the attribute default, so a fresh
                // instance and an unset manuscript value agree.
                return this.m_lagRangeSpecification;
            }

            set
            {
                this.UpdateProperty(ref this.m_lagRangeSpecification, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [calculate diff].
        /// </summary>
        /// <value><c>true</c> if [calculate diff]; otherwise, <c>false</c>.</value>
        [ManuscriptProperty("Whether to calculate differentials", Default = false)]
        public bool CalculateDiff
        {
            get
            {
                return this.m_calculateDiff;
            }

            set
            {
                this.UpdateProperty(ref this.m_calculateDiff, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the lag range for the dependent series.
        /// </summary>
        /// <value>The lag range for the dependent series.</value>
        [ManuscriptProperty("Expression representing the range of lags to use for the dependent channel", Default = "0")]
        public string DependentLagRangeSpecification
        {
            get
            {
                // Also defaults to "0"; it is kept apart from LagRangeSpecification so the
                // dependent series can use its own lag range.
                return this.m_dependentLagRangeSpecification;
            }

            set
            {
                this.UpdateProperty(ref this.m_dependentLagRangeSpecification, value);
            }
        }

        #region Private Member Variables

        /// <summary>
        /// The lag specification range.
        /// </summary>
        private string m_lagRangeSpecification = "0";

        /// <summary>
        /// The dependent lag specification range.
        /// </summary>
        private string m_dependentLagRangeSpecification = "0";
        #endregion Private Member Variables

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Copies the properties.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <exception cref="ArgumentNullException">source</exception>
        public void CopyProperties(RegressionChannelProperties source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Setters are used rather than fields so each differing value raises its own change
            // notification; source must be non-null, as checked above.
            this.DependentLagRangeSpecification = source.DependentLagRangeSpecification;
            this.IncludeInRegressionCalculation = source.IncludeInRegressionCalculation;
            this.IsDependentSeries = source.IsDependentSeries;
            this.LagRangeSpecification = source.LagRangeSpecification;
            this.CalculateDiff = source.CalculateDiff;
        }

        #endregion Public Methods
    }
}
