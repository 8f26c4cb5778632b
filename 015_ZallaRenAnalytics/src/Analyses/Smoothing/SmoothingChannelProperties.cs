using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Smoothing
{
    /// <summary>
    /// The channel properties for a smoothing method.
    /// </summary>
    public class SmoothingChannelProperties : ListChannelBase
    {
        /// <summary>
        /// Every setter goes through UpdateProperty so editing screens are notified; these field
        /// initialisers are the values a new instance starts with.
        /// </summary>
        private SmoothingMethod m_method;
        private int m_factor = 4;
        /// <summary>
        /// 1600 is the customary Hodrick-Prescott lambda for quarterly data.
        /// </summary>
        private int m_lambda = 1600;
        private HPFilterFactorType m_factorType;
        private bool m_calculateStdDev = false;
        /// <summary>
        /// A percentage: about 68.3% of a normal distribution lies within one standard deviation of
        /// the mean, so the default band is plus or minus one deviation.
        /// </summary>
        private double m_confidenceInterval = 68.3d; // one standard deviation
        private StandardLengthUnit m_unit = StandardLengthUnit.Year;
        /// <summary>
        /// Long and short windows each carry their own unit, so the defaults are a 3-year long
        /// window and a 1-year short window.
        /// </summary>
        private int m_longPeriod = 3;
        private int m_shortPeriod = 1;
        private StandardLengthUnit m_longPeriodUnit = StandardLengthUnit.Year;
        private StandardLengthUnit m_shortPeriodUnit = StandardLengthUnit.Year;
        /// <summary>
        /// Shared length for the methods that take a single window. Ordinal mode replaces it with
        /// 12.
        /// </summary>
        private int m_length = 1;

        /// <summary>
        /// The smoothing method to use.
        /// </summary>
        [ManuscriptProperty("Smoothing method", Default = SmoothingMethod.None)]
        public SmoothingMethod Method
        {
            get { return m_method; }
            // Raises the change notification through UpdateProperty, like every other setter in
            // this class.
            set { UpdateProperty(ref m_method, value, nameof(Method)); }
        }

        /// <summary>
        /// The length used for SMA
        /// </summary>
        [ManuscriptProperty("Long period", Default = 3)]
        public int LongPeriod
        {
            get { return m_longPeriod; }
            set { UpdateProperty(ref m_longPeriod, value, nameof(LongPeriod)); }
        }

        /// <summary>
        /// The length unit used for SMA
        /// </summary>
        [ManuscriptProperty("Long period", Default = StandardLengthUnit.Year)]
        public StandardLengthUnit LongPeriodUnit
        {
            get { return m_longPeriodUnit; }
            set { UpdateProperty(ref m_longPeriodUnit, value, nameof(LongPeriodUnit)); }
        }

        /// <summary>
        /// The length used for SMA
        /// </summary>
        [ManuscriptProperty("Short period", Default = 1)]
        public int ShortPeriod
        {
            get { return m_shortPeriod; }
            set { UpdateProperty(ref m_shortPeriod, value, nameof(ShortPeriod)); }
        }

        /// <summary>
        /// The length unit used for SMA
        /// </summary>
        [ManuscriptProperty("Short period", Default = StandardLengthUnit.Year)]
        public StandardLengthUnit ShortPeriodUnit
        {
            get { return m_shortPeriodUnit; }
            set { UpdateProperty(ref m_shortPeriodUnit, value, nameof(ShortPeriodUnit)); }
        }

        /// <summary>
        /// The rate of change unit.
        /// </summary>
        [ManuscriptProperty("Rate of change unit", Default = StandardLengthUnit.Year)]
        public StandardLengthUnit Unit
        {
            get { return m_unit; }
            set { UpdateProperty(ref m_unit, value, nameof(Unit)); }
        }

        /// <summary>
        /// The length used for SMA, EMA and LRL
        /// </summary>
        [ManuscriptProperty("Smoothing length parameter", Default = 1)]
        public int Length
        {
            get { return m_length; }
            set { UpdateProperty(ref m_length, value, nameof(Length)); }
        }

        /// <summary>
        /// The smoothing factor used for MA, HP, BK methods.
        /// </summary>
        [ManuscriptProperty("Smoothing factor parameter", Default = 4)]
        public int Factor
        {
            get { return m_factor; }
            set { UpdateProperty(ref m_factor, value, nameof(Factor)); }
        }

        /// <summary>
        /// The lambda value (for HP only).
        /// </summary>
        [ManuscriptProperty("Smoothing lambda parameter", Default = 1600)]
        public int Lambda
        {
            get { return m_lambda; }
            set { UpdateProperty(ref m_lambda, value, nameof(Lambda)); }
        }

        /// <summary>
        /// The HP Filter factor type to use (for HP only).
        /// </summary>
        [ManuscriptProperty("Smoothing factor type parameter", Default = HPFilterFactorType.FrequencyAdjusted)]
        public HPFilterFactorType FactorType
        {
            get { return m_factorType; }
            set { UpdateProperty(ref m_factorType, value, nameof(FactorType)); }
        }

        /// <summary>
        /// Determines if std. dev should be calculateted
        /// </summary>
        [ManuscriptProperty("Smoothing std.dev. setting", Default = false)]
        public bool CalculateStdDev
        {
            get { return m_calculateStdDev; }
            set { UpdateProperty(ref m_calculateStdDev, value, nameof(CalculateStdDev)); }
        }

        /// <summary>
        /// The range covered above and below the smoothed curve.
        /// </summary>
        [ManuscriptProperty("Smoothing confidence interval", Default = 68.3d)]
        public double ConfidenceInterval
        {
            get { return m_confidenceInterval; }
            // A percentage value, as in the default of 68.3 rather than 0.683.
            set { UpdateProperty(ref m_confidenceInterval, value, nameof(ConfidenceInterval)); }
        }

        /// <summary>
        /// The channel id associated with the upper standard deviation
        /// </summary>
        [ManuscriptProperty("Channel Id for upper std. dev.")]
        public string UpperStdDevChannelId { get; set; }

        /// <summary>
        /// The channel id associated with the lower standard deviation
        /// </summary>
        [ManuscriptProperty("Channel Id for lower std. dev.")]
        public string LowerStdDevChannelId { get; set; }
    }
}
