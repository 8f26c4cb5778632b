/*
 * Per-channel covariation settings: which calculation to run, the explanatory channel it pairs
 * with, the size and unit of a calculation window, and whether to annualize. Every setter writes
 * through UpdateProperty.
 */
namespace ZallaRen.Analytics.Analyses.Covariation
{
    using ZallaRen.Analytics.Document;

    public class CovariationChannelProperties : ListChannelBase
    {
        /// <summary>
        /// The constructor does no work, so the initial state comes from the field initialisers and
        /// the types' defaults.
        /// </summary>
        public CovariationChannelProperties()
        {
        }

        private CovariationType m_covariationType;

        [ManuscriptProperty("Type of covariation calculation", Default = CovariationType.None)]
        public CovariationType CovariationType
        {
            get => m_covariationType;
            set => this.UpdateProperty(ref m_covariationType, value);
        }

        private string m_explanatoryChannelId;

        /// <summary>
        /// Unlike the neighbouring properties, this attribute declares no Default.
        /// </summary>
        [ManuscriptProperty("Channel id for the explanatory channel")]
        public string ExplanatoryChannelId
        {
            get => m_explanatoryChannelId;
            set => this.UpdateProperty(ref m_explanatoryChannelId, value);
        }

        /// <summary>
        /// The window is counted in the unit held by Unit. The attribute text describes it as a
        /// number of observations, so with Unit at Observation the default of 100 means 100
        /// observations.
        /// </summary>
        private int m_calculationWindow = 100;

        [ManuscriptProperty("Number of observations of calculatiion window", Default = 100)]
        public int CalculationWindow
        {
            get => m_calculationWindow;
            set => this.UpdateProperty(ref m_calculationWindow, value);
        }

        private bool m_annualize = false;

        [ManuscriptProperty("Flag to annualize", Default = false)]
        public bool Annualize
        {
            get => m_annualize;
            set => this.UpdateProperty(ref m_annualize, value);
        }

        private StandardLengthUnit m_unit;

        [ManuscriptProperty("Calculation window unit", Default = StandardLengthUnit.Observation)]
        public StandardLengthUnit Unit
        {
            get => m_unit;
            set => this.UpdateProperty(ref m_unit, value);
        }
    }
}
