/*
 * Describes how each channel takes part in a regression: whether it is included, whether it is the
 * dependent series, lag ranges written as text expressions, and differencing settings.
 * RegressionSeriesDefinitions keeps these in one observable collection. Description and
 * HasInputError carry PresentationProperty instead of ManuscriptProperty.
 */
using ZallaRen.Analytics.Document;



using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.Regression
{
    public class RegressionSeriesDefinition : ListChannelBase
    {

        /// <summary>
        /// Inclusion and the dependent role are separate flags; nothing in this class ties one to
        /// the other.
        /// </summary>
        private bool m_includeInRegressionCalculation;
        private bool m_isDependentSeries;
        /// <summary>
        /// Both lag range expressions start as the text "0", matching their declared defaults; they
        /// are kept as strings and not parsed here.
        /// </summary>
        private string m_lagRangeSpecification = "0";
        private string m_dependentLagRangeSpecification = "0";

        /// <summary>
        /// CalculateDiff and DiffMethod are stored independently; the method starts at its enum's
        /// zero value.
        /// </summary>
        private bool m_calculateDiff;
        private RegressionDiffCalculationMethod m_diffMethod;
        
        
        /// <summary>
        /// Declared here with no constructor to fill it, so it stays null until a caller or loader
        /// sets it.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        private string m_description;
        /// <summary>
        /// Marked as a presentation value rather than a Manuscript setting, like HasInputError
        /// below.
        /// </summary>
        [PresentationProperty]
        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value); }
        }

        private bool m_hasInputError;
        [PresentationProperty]
        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value); }
        }


        [ManuscriptProperty("Include in regression setting", Default = false)]
        public bool IncludeInRegressionCalculation
        {
            get { return m_includeInRegressionCalculation; }
            set { UpdateProperty(ref m_includeInRegressionCalculation, value); }
        }

        [ManuscriptProperty("Include in regression as dependent setting", Default = false)]
        public bool IsDependentSeries
        {
            get { return m_isDependentSeries; }
            set { UpdateProperty(ref m_isDependentSeries, value); }
        }

        [ManuscriptProperty("Expression representing the range of lags to use for the channel", Default = "0")]
        public string LagRangeSpecification
        {
            get { return m_lagRangeSpecification; }
            set { UpdateProperty(ref m_lagRangeSpecification, value); }
        }

        [ManuscriptProperty("Whether to calculate differentials", Default = false)]
        public bool CalculateDiff
        {
            get { return m_calculateDiff; }
            set { UpdateProperty(ref m_calculateDiff, value); }
        }

        [ManuscriptProperty("Method used to calculate differentials", Default =RegressionDiffCalculationMethod.None)]
        public RegressionDiffCalculationMethod DiffMethod
        {
            get { return m_diffMethod; }
            set { UpdateProperty(ref m_diffMethod, value); }
        }


        [ManuscriptProperty("Expression representing the range of lags to use for the dependent channel", Default = "0")]
        public string DependentLagRangeSpecification
        {
            get { return m_dependentLagRangeSpecification; }
            set { UpdateProperty(ref m_dependentLagRangeSpecification, value); }
        }


        
    }

    /// <summary>
    /// The collection is get-only and created once, so callers add and remove definitions rather
    /// than replacing the list.
    /// </summary>
    public class RegressionSeriesDefinitions : Utilities.PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<RegressionSeriesDefinition>  Definitions { get; } = new ObservableCollection<RegressionSeriesDefinition>();
    }
}
