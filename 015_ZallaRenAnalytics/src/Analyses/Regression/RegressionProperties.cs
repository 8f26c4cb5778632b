using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Regression
{
    /// <summary>
    /// Cached set of regression properties.
    /// </summary>
    public class RegressionProperties : PropertyChangedBase
    {
        /// <summary>
        /// Both output flags start false, matching their attribute defaults. Models holds the model
        /// definitions and is saved as a nested property. Being virtual, it can be overridden by a
        /// derived type.
        /// </summary>
        private bool m_outputDependentSeries;
        private bool m_outputIndependentSeries;

        /// <summary>
        /// Flag to say to output the regression dependent series as a residual series
        /// </summary>
        [ManuscriptProperty("Flag to output the dependent series", Default = false)]
        public bool OutputDependentSeries
        {
            // Setting the flag notifies listeners through UpdateProperty. Nothing is raised when
            // the value is unchanged.
            get { return m_outputDependentSeries; }
            set { UpdateProperty(ref m_outputDependentSeries, value); }
        }

        /// <summary>
        /// Flag to say to output the regression independent series as residual series
        /// </summary>
        [ManuscriptProperty("Flag to output the independent series", Default = false)]
        public bool OutputIndependentSeries
        {
            get { return m_outputIndependentSeries; }
            set { UpdateProperty(ref m_outputIndependentSeries, value); }
        }

		#region public RegressionModelDefinitions Models { get; set; }

		/// <summary>
		/// The master regression model definition panel.
		/// </summary>
		[ManuscriptNestedProperty]
        public virtual RegressionModelDefinitions Models { get; set; } = new RegressionModelDefinitions();

        #endregion
    }
}
