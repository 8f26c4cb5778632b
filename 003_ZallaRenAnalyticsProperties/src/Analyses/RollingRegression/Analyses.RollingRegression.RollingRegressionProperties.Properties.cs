using CommunityToolkit.Mvvm.ComponentModel;


using ZallaRen.Common;
using ZallaRen.Common.Entities;
using System.Text.Json;

namespace ZallaRen.AnalyticsProperties.Analyses.RollingRegression
{
    /// <summary>
    /// Rolling regression properties
    /// </summary>
    public partial class RollingRegressionProperties : PropertyChangedBase
    {
        /// <summary>
        /// Fields start at type defaults. Load from the store replaces them with the attribute
        /// defaults when no value is stored, so the window length is 22 only after a load.
        /// </summary>
        int m_length;
        bool m_outputIndependentSeries;
        bool m_outputDependentSeries;
        StandardLengthUnit m_windowUnit;
        SeriesCalendarFrequency m_frequency;
        /// <summary>
        /// Models is never null after construction. ApplyTo throws if the source Models is null,
        /// and load builds a new one only when it is null.
        /// </summary>
        Regression.RegressionModelDefinitions m_models = new Regression.RegressionModelDefinitions();
        /// <summary>
        /// Both range ends start as PointInTime.Empty. When no value and no default are stored,
        /// load converts an empty string instead.
        /// </summary>
        PointInTime m_calculationRangeStart = PointInTime.Empty;
        PointInTime m_calculationRangeEnd = PointInTime.Empty;

        /// <summary>
        /// Gets and sets the new series frequency.
        /// </summary>
        [PresentationProperty]
        public SeriesCalendarFrequency Frequency
        {
            get => m_frequency;
            // Frequency has no ManuscriptProperty, so load from the store never reads it. Only
            // ApplyTo copies it.
            set => UpdateProperty(ref m_frequency, value);
        }

        /// <summary>
        /// Include the dependent in the output.
        /// </summary>
        [ManuscriptProperty("Flag to output the dependent series", Default = false)]
        public bool OutputDependentSeries
        {
            get => m_outputDependentSeries;
            set => UpdateProperty(ref m_outputDependentSeries, value);
        }

       

        /// <summary>
        /// Include the independent in the output.
        /// </summary>
        [ManuscriptProperty("Flag to output the independent series", Default = false)]
        public bool OutputIndependentSeries
        {
            get => m_outputIndependentSeries;
            set => UpdateProperty(ref m_outputIndependentSeries, value);
        }

        /// <summary>
        /// Start of calculation range
        /// </summary>
        [ManuscriptProperty("Start of calculation range", Default ="")]
        public PointInTime CalculationRangeStart
        {
            get => m_calculationRangeStart;
            set => UpdateProperty(ref m_calculationRangeStart, value);
        }


        /// <summary>
        /// End of calculation range
        /// </summary>
        [ManuscriptProperty("End of calculation range", Default = "")]
        public PointInTime CalculationRangeEnd
        {
            get => m_calculationRangeEnd;
            set => UpdateProperty(ref m_calculationRangeEnd, value);
        }


        /// <summary>
        /// The window length in window units.
        /// </summary>
        [ManuscriptProperty("Regression window length", Default = 22)]
        public int Length
        {
            get => m_length;
            set => UpdateProperty(ref m_length, value);
        }

        /// <summary>
        /// Gets and sets the window length unit.
        /// </summary>
        [ManuscriptProperty("The window length unit", Default = StandardLengthUnit.Observation)]
        public StandardLengthUnit WindowUnit
        {
            // Length counts in this unit, for example 22 with Observation means a window of 22
            // observations.
            get => m_windowUnit;
            set => UpdateProperty(ref m_windowUnit, value);
        }

        /// <summary>
        /// Nested properties for model channels
        /// </summary>
        [ManuscriptNestedProperty]
        public virtual Analyses.Regression.RegressionModelDefinitions Models
        {
            get => m_models;
            // The setter raises no change notification, unlike the other properties. Replacing
            // Models is silent, and ApplyTo fills an existing target Models in place rather than
            // replacing it.
            set => m_models = value;
        }
    }
}
