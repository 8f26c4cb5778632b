using CommunityToolkit.Mvvm.ComponentModel;
using System.Text.Json;

using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.RollingPrincipalComponent
{
    /// <summary>
    /// Controls the calculaiton steps that place the resulting series 
    /// into the document.
    /// </summary>
    public partial class RollingPrincipalComponentProperties : PropertyChangedBase
    {
        bool m_noUsedSeriesPassThrough;
        /// <summary>
        /// Null is allowed. Load sets null when there is no stored value, or when the default is
        /// null.
        /// </summary>
        string m_outputSeriesDescription;
        bool m_cumulativeProportion;
        StandardLengthUnit m_unit;
        int m_length;
        /// <summary>
        /// These three fields start true to match their attribute defaults.
        /// m_noUsedSeriesPassThrough starts false, but load sets it true when nothing is stored.
        /// </summary>
        bool m_includeNewSeriesAutomatically = true;
        bool m_usingCorrelation = true;
        bool m_usingExpandingWindow = true;

        /// <summary>
        /// Do not pass through series used in the calculation in 
        /// the output.
        /// </summary>
        [ManuscriptProperty("Do not include series used in calculation in the output", Default = true)]
        public bool NoUsedSeriesPassThrough
        {
            get => m_noUsedSeriesPassThrough;
            set => UpdateProperty(ref m_noUsedSeriesPassThrough, value);
        }

        /// <summary>
        /// Automatically include new series in the model.
        /// </summary>
        [ManuscriptProperty("Include new series automatically",Default =true)]
        public bool IncludeNewSeriesAutomatically
        {
            get => m_includeNewSeriesAutomatically;
            // The setter is protected, so outside code changes this value only through ApplyTo or
            // load from the store.
            protected set => UpdateProperty(ref m_includeNewSeriesAutomatically, value);
        }

        /// <summary>
        /// Description of series output data.
        /// </summary>
        [ManuscriptProperty("Output series description", Default = null)]
        public string OutputSeriesDescription
        {
            get => m_outputSeriesDescription;
            set => UpdateProperty(ref m_outputSeriesDescription, value);
        }

        /// <summary>
        /// Using correlation instead of covariance.
        /// </summary>
        [ManuscriptProperty("Using correlation", Default = true)]
        public bool UsingCorrelation
        {
            get => m_usingCorrelation;
            set => UpdateProperty(ref m_usingCorrelation, value);
        }


        /// <summary>
        /// The description text is the same as UsingCorrelation's, but this flag is stored and
        /// copied under its own name, UsingExpandingWindow.
        /// </summary>
        [ManuscriptProperty("Using correlation", Default = true)]
        public bool UsingExpandingWindow
        {
            get => m_usingExpandingWindow;
            set => UpdateProperty(ref m_usingExpandingWindow, value);
        }

        /// <summary>
        /// Output factor cumulative proportions.
        /// </summary>
        [ManuscriptProperty("Output cumulative proportions", Default = false)]
        public bool CumulativeProportion
        {
            get => m_cumulativeProportion;
            set => UpdateProperty(ref m_cumulativeProportion, value);
        }

        /// <summary>
        /// Gets and sets the rate of change length unit.
        /// </summary>
        [ManuscriptProperty("Rate of change unit", Default = StandardLengthUnit.Year)]
        public StandardLengthUnit Unit
        {
            get => m_unit;
            set => UpdateProperty(ref m_unit, value);
        }

        /// <summary>
        /// The length to use for rate of change calculation.
        /// </summary>
        [ManuscriptProperty("Rate of change length", Default = 1)]
        public int Length
        {
            // Load falls back to 1 when no value or default is stored, but a new instance starts
            // at 0 until it is loaded.
            get => m_length;
            set => UpdateProperty(ref m_length, value);
        }
    }
}
