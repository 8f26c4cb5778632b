/*
 * Describes one series in a vector autoregression model: its usage type, intercept flag, series
 * type, CE restriction, optional custom equation and variable names, channel id and index, a diff
 * flag, and three nested lag definition sets. Scalar settings are stored through UpdateProperty.
 * The three lag sets are plain properties whose setters replace the object without any change
 * call. Each lag set starts as its own new VectorAutoregressionLagDefinitions, so two definitions
 * share one only if a setter assigns the same object to both.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
    public class VectorAutoregressionSeriesDefinition : PropertyChangedBase
    {
        /// <summary>
        /// Starts at UsageType.Default, the same value the attribute declares.
        /// </summary>
        private UsageType m_usageType = UsageType.Default;
        [ManuscriptProperty("The series usage type",
         Default = UsageType.Default)]
        public UsageType UsageType
        {
            get { return m_usageType; }
            set { UpdateProperty(ref m_usageType, value); }
        }

        /// <summary>
        /// Starts true, matching its declared default, so a new series definition has the intercept
        /// switched on.
        /// </summary>
        private bool m_intercept = true;

        [ManuscriptProperty("The intercept", Default = true)]
        public bool Intercept
        {
            get { return m_intercept; }
            set { UpdateProperty(ref m_intercept, value); }
        }

        private VectorAutoregressionSeriesDefinitionType m_seriesType;

        [ManuscriptProperty("The intercept",
           Default = VectorAutoregressionSeriesDefinitionType.Channel)]
        public VectorAutoregressionSeriesDefinitionType SeriesType
        {
            get { return m_seriesType; }
            set { UpdateProperty(ref m_seriesType, value); }
        }

        private bool m_restrictToCe;


        [ManuscriptProperty("Restrict to CE", Default = false)]
        public bool RestrictToCe
        {
            get { return m_restrictToCe; }
            set { UpdateProperty(ref m_restrictToCe, value); }
        }

        /// <summary>
        /// The two custom name fields start null and their attributes declare no default, unlike
        /// the flags above; any string, including an empty one, is stored.
        /// </summary>
        private string m_customEquationName;

        [ManuscriptProperty("The equation name")]
        public string CustomEquationName
        {
            get { return m_customEquationName; }
            set { UpdateProperty(ref m_customEquationName, value); }
        }

        private string m_customVariableName;

        [ManuscriptProperty("The variable name")]
        public string CustomVariableName
        {
            get { return m_customVariableName; }
            set { UpdateProperty(ref m_customVariableName, value); }
        }


        /// <summary>
        /// Plain auto-property: assigning it calls neither UpdateProperty nor OnPropertyChanged.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        /// <summary>
        /// This field and the two lag fields below each get a separate new object per instance.
        /// Assigning through a setter can instead share an object held elsewhere.
        /// </summary>
        private VectorAutoregressionLagDefinitions m_endogenousLags =
            new VectorAutoregressionLagDefinitions();

        [ManuscriptNestedProperty]
        public VectorAutoregressionLagDefinitions EndogenousLags
        {
            get { return m_endogenousLags; }
            set { m_endogenousLags = value; }
        }

        private VectorAutoregressionLagDefinitions m_exogenousLags =
            new VectorAutoregressionLagDefinitions();

        [ManuscriptNestedProperty]
        public VectorAutoregressionLagDefinitions ExogenousLags
        {
            get { return m_exogenousLags; }
            set { m_exogenousLags = value; }
        }

        private VectorAutoregressionLagDefinitions m_simpleExogenousLags = new VectorAutoregressionLagDefinitions();

        [ManuscriptNestedProperty]
        public VectorAutoregressionLagDefinitions SimpleExogenousLags
        {
            get { return m_simpleExogenousLags; }
            set { m_simpleExogenousLags = value; }
        }

        /// <summary>
        /// Starts at -1, the same value the attribute declares. The setter accepts any int,
        /// including other negative values.
        /// </summary>
        private int m_channelIndex = -1;

        [ManuscriptProperty("Series index", Default = -1)]
        public int ChannelIndex
        {
            get { return m_channelIndex; }
            set { UpdateProperty(ref m_channelIndex, value); }
        }

        private bool m_calculateDiff;

        /// <summary>
        /// Starts false, matching the attribute default, and is stored independently of the lag
        /// definitions above.
        /// </summary>
        [ManuscriptProperty("Calculate diff", Default = false)]
        public bool CalculateDiff
        {
            get { return m_calculateDiff; }
            set { UpdateProperty(ref m_calculateDiff, value); }
        }
    }
}
