using System.Xml.Serialization;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.RollingPrincipalComponent
{
    /// <summary>
    /// Properties that allow control over the file name and the output of background PCA analysis.
    /// </summary>
    public class RollingPrincipalComponentProperties : PropertyChangedBase
    {
        /// <summary>
        /// Every setter in this class goes through UpdateProperty, so change notification to
        /// listeners happens in the base class and not here.
        /// </summary>
        private bool m_noUsedSeriesPassThrough;
        private bool m_includeNewSeriesAutomatically = true;
        private string m_outputSeriesDescription;
        /// <summary>
        /// Correlation and the expanding window both start as true on a new instance. This matches
        /// the Default given on their attributes.
        /// </summary>
        private bool m_usingCorrelation = true;
        private bool m_usingExpandingWindow = true;
        private bool m_cumulativeProportion;
        private StandardLengthUnit m_unit;
        private int m_length;

        #region public bool NoUsedSeriesPassThrough { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to pass the series used in calculation onto the output.
        /// </summary>
        [ManuscriptProperty("Do not include series used in calculation in the output", Default = true)]
        public bool NoUsedSeriesPassThrough
        {
            get { return m_noUsedSeriesPassThrough; }
            set { UpdateProperty(ref m_noUsedSeriesPassThrough, value); }
        }

        #endregion

        #region public bool IncludeNewSeriesAutomatically { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether new series should be included in the PCA automatically.
        /// </summary>
        [ManuscriptProperty("Include new series automatically", Default = true)]
        public bool IncludeNewSeriesAutomatically
        {
            get { return m_includeNewSeriesAutomatically; }
            // The setter is protected, so only this class or a derived type can change the flag.
            // Outside code can read it but cannot switch it.
            protected set { UpdateProperty(ref m_includeNewSeriesAutomatically, value); }
        }

        #endregion

        #region public string OutputSeriesDescription { get; set; }

        /// <summary>
        /// Gets or sets the output series description.
        /// If left string.empty then a description will be automatically assigned.
        /// If left NULL then no description will be assigned, otherwise the specified 
        /// value will be used.
        /// </summary>
        [ManuscriptProperty("Output series description", Default = null)]
        public string OutputSeriesDescription
        {
            // Null and an empty string mean different things according to the summary. Store the
            // value as given: turning one into the other changes how the output is described.
            get { return m_outputSeriesDescription; }
            set { UpdateProperty(ref m_outputSeriesDescription, value); }
        }

        #endregion

        #region public bool UsingCorrelation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to maximise sample correlation (true) or covariance (false).
        /// </summary>
        [ManuscriptProperty("Using correlation", Default = true)]
        public bool UsingCorrelation
        {
            get { return m_usingCorrelation; }
            set { UpdateProperty(ref m_usingCorrelation, value); }
        }

        #endregion

        #region public bool UsingExpandingWindow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to the window should be expanding (true) or sliding (false).
        /// </summary>
        [ManuscriptProperty("Using correlation", Default = true)]
        public bool UsingExpandingWindow
        {
            get { return m_usingExpandingWindow; }
            set { UpdateProperty(ref m_usingExpandingWindow, value); }
        }

        #endregion

        #region public bool CumulativeProportion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to output the cumulative proportion for the PCA series.
        /// </summary>
        [ManuscriptProperty("Output cumulative proportions", Default = false)]
        public bool CumulativeProportion
        {
            get { return m_cumulativeProportion; }
            set { UpdateProperty(ref m_cumulativeProportion, value); }
        }

        #endregion

        #region public StandardLengthUnit Unit { get; set; }

        /// <summary>
        /// Gets or sets the standard unit underlying <see cref="Length"/>.
        /// </summary>
        [ManuscriptProperty("Rate of change unit", Default = StandardLengthUnit.Year)]
        public StandardLengthUnit Unit
        {
            // Unit and Length are read together as one span. For example, Unit Year with Length 1
            // gives a span of one year.
            get { return m_unit; }
            set { UpdateProperty(ref m_unit, value); }
        }

        #endregion

        #region public int Length { get; set; }

        /// <summary>
        /// Gets or sets the rate of change length used to compare versus the current principal components.
        /// </summary>
        [ManuscriptProperty("Rate of change length", Default = 1)]
        public int Length
        {
            get { return m_length; }
            set { UpdateProperty(ref m_length, value); }
        }

        #endregion
    }
}
