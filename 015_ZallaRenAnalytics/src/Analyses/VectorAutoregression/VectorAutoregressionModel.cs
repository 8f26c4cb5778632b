/*
 * Holds the settings of one vector autoregression model: its series list, sample and forecast
 * dates, confidence options, output switches, lag and regressor limits, information criteria, VECM
 * and cointegration test choices, and impulse response options. Most setters go through
 * UpdateProperty. The two double settings use an approximate-equality guard instead, and the
 * nested objects, IsNew and ChannelId are plain auto-properties. Dates, limits and the rank are
 * free-standing values with no cross-checks in this class.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;

namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
    public class VectorAutoregressionModel : PropertyChangedBase
    {
        /// <summary>
        /// Series is settable with no change notification, so assigning a new definitions object is
        /// not announced. Editing its InputSeries collection keeps this same instance.
        /// </summary>
        [ManuscriptNestedProperty]
        public VectorAutoregressionSeriesDefinitions Series { get; set; } =
            new VectorAutoregressionSeriesDefinitions();

        /// <summary>
        /// Start, End and ForecastEnd each begin as PointInTime.Empty and accept any value. Start
        /// after End, or ForecastEnd before End, is stored as given.
        /// </summary>
        private PointInTime m_start = PointInTime.Empty;

        [ManuscriptProperty("The start date", Default = "")]
        public PointInTime Start
        {
            get { return m_start; }
            set { UpdateProperty(ref m_start, value); }
        }

        /// <summary>
        /// IsVecm is an independent flag: toggling it neither clears nor checks the VECM settings
        /// further down, which keep their values either way.
        /// </summary>
        private bool m_isVecm;

        [ManuscriptProperty("Calculate VECM", Default = false)]
        public bool IsVecm
        {
            get { return m_isVecm; }
            set { UpdateProperty(ref m_isVecm, value); }
        }

        /// <summary>
        /// Starts true, as the attribute default also says, so a new model has cointegration tests
        /// switched on.
        /// </summary>
        private bool m_calculateCointegrationTests = true;

        [ManuscriptProperty("Perform cointegration tests", Default = true)]
        public bool CalculateCointegrationTests
        {
            get { return m_calculateCointegrationTests; }
            set
            {
                UpdateProperty(ref m_calculateCointegrationTests, value);
            }
        }

        private PointInTime m_end = PointInTime.Empty;

        [ManuscriptProperty("The end date", Default = "")]
        public PointInTime End
        {
            get { return m_end; }
            set { UpdateProperty(ref m_end, value); }
        }

        private PointInTime m_forecastEnd = PointInTime.Empty;

        [ManuscriptProperty("The forecast end date", Default = "")]
        public PointInTime ForecastEnd
        {
            get { return m_forecastEnd; }
            set { UpdateProperty(ref m_forecastEnd, value); }
        }

        /// <summary>
        /// UseConfidenceInterval and IncludeParameterUncertainty are separate flags with no
        /// coupling here; the second can be true while the first is false.
        /// </summary>
        private bool m_useConfidenceInterval;

        [ManuscriptProperty("Use confidence interval probability",
            Default = false)]
        public bool UseConfidenceInterval
        {
            get { return m_useConfidenceInterval; }
            set { UpdateProperty(ref m_useConfidenceInterval, value); }
        }

        private bool m_includeParameterUncertainty;

        [ManuscriptProperty("Use confidence interval probability",
            Default = false)]
        public bool IncludeParameterUncertainty
        {
            get { return m_includeParameterUncertainty; }
            set { UpdateProperty(ref m_includeParameterUncertainty, value); }
        }

        /// <summary>
        /// Defaults to 95. The setter bypasses UpdateProperty. A value that
        /// AreValuesApproximatelyEqual reports as equal to the stored one is dropped, so the field
        /// is not written and OnPropertyChanged is not called; for example, setting 95 again
        /// changes nothing.
        /// </summary>
        private double m_confidenceInterval = 95.0;

        [ManuscriptProperty("The confidence interval probability",
            Default = 95)]
        public double ConfidenceInterval
        {
            get { return m_confidenceInterval; }
            set
            {
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value,
                    m_confidenceInterval))
                {
                    m_confidenceInterval = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Of the three output switches, only OutputResiduals starts true; OutputEndogenous and
        /// OutputExogenous start false.
        /// </summary>
        private bool m_outputResiduals = true;

        [ManuscriptProperty("Output residual series", Default = true)]
        public bool OutputResiduals
        {
            get { return m_outputResiduals; }
            set { UpdateProperty(ref m_outputResiduals, value); }
        }

        private bool m_outputEndogenous;

        [ManuscriptProperty("Output the endogenous series", Default = false)]
        public bool OutputEndogenous
        {
            get { return m_outputEndogenous; }
            set { UpdateProperty(ref m_outputEndogenous, value); }
        }

        private bool m_outputExogenous;

        [ManuscriptProperty("Output the exogenous series", Default = false)]
        public bool OutputExogenous
        {
            get { return m_outputExogenous; }
            set { UpdateProperty(ref m_outputExogenous, value); }
        }

        /// <summary>
        /// UseAutocorrelatedLags starts true with a test lag count of 5. The count is an unchecked
        /// int, so zero or a negative number is stored as given.
        /// </summary>
        private bool m_useAutocorrelatedLags = true;

        [ManuscriptProperty("Use autocorrelated test lags", Default = true)]
        public bool UseAutocorrelatedLags
        {
            get { return m_useAutocorrelatedLags; }
            set { UpdateProperty(ref m_useAutocorrelatedLags, value); }
        }

        private int m_autocorrelatedLagLength = 5;

        [ManuscriptProperty("Autocorrelation test lag number", Default = 5)]
        public int AutocorrelatedLagLength
        {
            get { return m_autocorrelatedLagLength; }
            set { UpdateProperty(ref m_autocorrelatedLagLength, value); }
        }

        /// <summary>
        /// Lag limits default to 1 for exogenous and 3 for endogenous series. The setters accept
        /// any int, and nothing here relates these limits to the per-series lag definitions.
        /// </summary>
        private int m_maximumExogenousLags = 1;

        [ManuscriptProperty("Maximum exogenous lags", Default = 1)]
        public int MaximumExogenousLags
        {
            get { return m_maximumExogenousLags; }
            set { UpdateProperty(ref m_maximumExogenousLags, value); }
        }

        private int m_maximumEndogenousLags = 3;

        [ManuscriptProperty("Maximum endogenous lags", Default = 3)]
        public int MaximumEndogenousLags
        {
            get { return m_maximumEndogenousLags; }
            set { UpdateProperty(ref m_maximumEndogenousLags, value); }
        }

        /// <summary>
        /// UseInformationCriteriaType is a separate switch; the InformationCriteriaType value below
        /// is kept whatever that switch says.
        /// </summary>
        private bool m_useInformationCriteriaType;

        [ManuscriptProperty("Use information criteria type", Default = false)]
        public bool UseInformationCriteriaType
        {
            get { return m_useInformationCriteriaType; }
            set { UpdateProperty(ref m_useInformationCriteriaType, value); }
        }

        private InformationCriteriaType m_informationCriteriaType;

        [ManuscriptProperty("Endogenous lag information model",
            Default = InformationCriteriaType.None)]
        public InformationCriteriaType InformationCriteriaType
        {
            get { return m_informationCriteriaType; }
            set { UpdateProperty(ref m_informationCriteriaType, value); }
        }

        /// <summary>
        /// Every new model starts with the name "Model 1", so several models in one collection
        /// share that name until they are renamed.
        /// </summary>
        private string m_name = "Model 1";

        [ManuscriptProperty("The model name", Default="Model 1")]
        public string Name
        {
            get { return m_name; }
            set { UpdateProperty(ref m_name, value); }
        }

        /// <summary>
        /// Two min/max pairs default to 1..2: automatic lag tests and number of regressors. No
        /// setter keeps a minimum at or below its maximum; for example, MinimumAutoLags = 3 with
        /// MaximumAutoLags = 2 is stored as is.
        /// </summary>
        private int m_minimumAutoLags = 1;

        [ManuscriptProperty("Minimum automatic lag tests", Default = 1)]
        public int MinimumAutoLags
        {
            get { return m_minimumAutoLags; }
            set { UpdateProperty(ref m_minimumAutoLags, value); }
        }

        private int m_maximumAutoLags = 2;

        [ManuscriptProperty("Maximum automatic lags tests", Default = 2)]
        public int MaximumAutoLags
        {
            get { return m_maximumAutoLags; }
            set { UpdateProperty(ref m_maximumAutoLags, value); }
        }

        private int m_minimumRegressors = 1;

        [ManuscriptProperty("Minimum number of regressors", Default = 1)]
        public int MinimumRegressors
        {
            get { return m_minimumRegressors; }
            set { UpdateProperty(ref m_minimumRegressors, value); }
        }

        private int m_maximumRegressors = 2;

        [ManuscriptProperty("Maximum number of regressors", Default = 2)]
        public int MaximumRegressors
        {
            get { return m_maximumRegressors; }
            set { UpdateProperty(ref m_maximumRegressors, value); }
        }

        /// <summary>
        /// The field starts at the same AutomaticVarMethod member that the attribute names as its
        /// default.
        /// </summary>
        private AutomaticVarMethod m_automaticVarMethod =
            AutomaticVarMethod.AdjustedKnoebelSystemProbabilityBehaviorConvergent;

        [ManuscriptProperty("Calculation method for finding best model", Default = AutomaticVarMethod.AdjustedKnoebelSystemProbabilityBehaviorConvergent)]
        public AutomaticVarMethod AutomaticVarMethod
        {
            get { return m_automaticVarMethod; }
            set { UpdateProperty(ref m_automaticVarMethod, value); }
        }

        private bool m_isEigenvalueStabilityRequired;

        [ManuscriptProperty("Require stable process", Default = false)]
        public bool IsEigenvalueStabilityRequired
        {
            get { return m_isEigenvalueStabilityRequired; }
            set { UpdateProperty(ref m_isEigenvalueStabilityRequired, value); }
        }

        /// <summary>
        /// The value is stored in m_cointegrationRankTestConfidenceLevel but exposed as
        /// MhmConfidenceLevel. It defaults to 0.05, unlike the 95 of ConfidenceInterval, so the two
        /// values are not interchangeable. The setter uses the same approximate-equality guard,
        /// skipping the write and the notification when the new value is near the old one.
        /// </summary>
        private double m_cointegrationRankTestConfidenceLevel = 0.05;

        [ManuscriptProperty("MHM Confidence level", Default = 0.05)]
        public double MhmConfidenceLevel
        {
            get { return m_cointegrationRankTestConfidenceLevel; }
            set
            {
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value,
                    m_cointegrationRankTestConfidenceLevel))
                {
                    m_cointegrationRankTestConfidenceLevel = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The rank defaults to 1 and accepts any int; it is not bounded here by the number of
        /// series in Series.
        /// </summary>
        private      int                  m_cointegrationRank = 1;
        [ManuscriptProperty("Cointegration rank", Default = 1)]
        public int CointegrationRank
        {
            get        { return m_cointegrationRank; }
            set { UpdateProperty(ref m_cointegrationRank, value); }
        }

        private VectorErrorCorrectionModelApproach m_vecmApproach;
        [ManuscriptProperty("VECM approach", Default = VectorErrorCorrectionModelApproach.JohansenEquality)]
        public VectorErrorCorrectionModelApproach VecmApproach
        {
            get { return m_vecmApproach; }
            set { UpdateProperty(ref m_vecmApproach, value); }
        }

        /// <summary>
        /// The field starts at ThreeParameterModelWithConstraint, matching the attribute default on
        /// the property.
        /// </summary>
        private TestStatisticType m_cointegrationRankTestApproach =
            TestStatisticType.ThreeParameterModelWithConstraint;
        /// <summary>
        /// The approach to use for cointegration test.
        /// </summary>
        [ManuscriptProperty("Cointegration rank test approach", Default =
            TestStatisticType.ThreeParameterModelWithConstraint)]
        public TestStatisticType CointegrationRankTestApproach
        {
            get { return m_cointegrationRankTestApproach; }
            set { UpdateProperty(ref m_cointegrationRankTestApproach, value); }
        }

        private Numerical.StatisticalTables.CointegrationRankPerspective
            m_cointegrationTestRankPerspectiveType =
                Numerical.StatisticalTables.CointegrationRankPerspective.Ensuring;

        [ManuscriptProperty("Cointegration rank test approach", Default =
            Numerical.StatisticalTables.CointegrationRankPerspective.Ensuring)]
        public Numerical.StatisticalTables.CointegrationRankPerspective
            CointegrationTestRankPerspectiveType
        {
            get { return m_cointegrationTestRankPerspectiveType; }
            set { UpdateProperty(ref m_cointegrationTestRankPerspectiveType, value); }
        }

        /// <summary>
        /// ImpulseResponseHorizon defaults to 7 while OutputImpulseResponses defaults to false, so
        /// a horizon is already set while that output is switched off.
        /// </summary>
        private int m_impulseResponseHorizon = 7;

        [ManuscriptProperty("Impulse response horizon", Default = 7)]
        public int ImpulseResponseHorizon
        {
            get { return m_impulseResponseHorizon; }
            set { UpdateProperty(ref m_impulseResponseHorizon, value); }
        }

        private bool m_outputImpulseResponses;

        [ManuscriptProperty("Output impulse responses", Default = false)]
        public bool OutputImpulseResponses
        {
            get { return m_outputImpulseResponses; }
            set { UpdateProperty(ref m_outputImpulseResponses, value); }
        }

        /// <summary>
        /// The VECM intercept and linear trend flags are independent of IsVecm and of each other;
        /// both start false.
        /// </summary>
        private bool m_calculateVecmIntercept;

        [ManuscriptProperty("Calculate VECM intercept", Default = false)]
        public bool CalculateVecmIntercept
        {
            get { return m_calculateVecmIntercept; }
            set { UpdateProperty(ref m_calculateVecmIntercept, value); }
        }

        private bool m_calculateVecmLinearTrend;

        [ManuscriptProperty("Calculate VECM linear trend", Default = false)]
        public bool CalculateVecmLinearTrend
        {
            get { return m_calculateVecmLinearTrend; }
            set { UpdateProperty(ref m_calculateVecmLinearTrend, value); }
        }

        /// <summary>
        /// Both impulse response channel ids start null, have no attribute default, and accept any
        /// string.
        /// </summary>
        private string m_impulseResponseVariableChannelId;

        [ManuscriptProperty("The impulse response variable series")]
        public string ImpulseResponseVariableChannelId
        {
            get { return m_impulseResponseVariableChannelId; }
            set { UpdateProperty(ref m_impulseResponseVariableChannelId, value); }
        }

        private string m_impulseResponseEquationChannelId;

        [ManuscriptProperty("The impulse response equation series")]
        public string ImpulseResponseEquationChannelId
        {
            get { return m_impulseResponseEquationChannelId; }
            set { UpdateProperty(ref m_impulseResponseEquationChannelId, value); }
        }

        private ImpulseResponseApproach m_impulseResponseMethod;

        [ManuscriptProperty("Impulse response method", Default = ImpulseResponseApproach.NonOrthogonalised)]
        public ImpulseResponseApproach ImpulseResponseMethod
        {
            get { return m_impulseResponseMethod; }
            set { UpdateProperty(ref m_impulseResponseMethod, value); }
        }


        /// <summary>
        /// Each simple VECM lag set starts as its own new SimpleVecmLagDefinitions object. Their
        /// setters are plain auto-property setters with no change notification.
        /// </summary>
        [ManuscriptNestedProperty]
        public SimpleVecmLagDefinitions SimpleVecmEndogenousLags { get; set; } = new SimpleVecmLagDefinitions();
        [ManuscriptNestedProperty]
        public SimpleVecmLagDefinitions SimpleVecmExogenousLags { get; set; } = new SimpleVecmLagDefinitions();


        /// <summary>
        /// Starts true, the same value the attribute declares as its default.
        /// </summary>
        private bool m_isImpulseResponseAccumulated = true;

        [ManuscriptProperty("Use information criteria type", Default = true)]
        public bool IsImpulseResponseAccumulated
        {
            get { return m_isImpulseResponseAccumulated; }
            set { UpdateProperty(ref m_isImpulseResponseAccumulated, value); }
        }

        /// <summary>
        /// IsNew is the only public setting here without a Manuscript attribute, and it starts
        /// false.
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// Each model gets its ChannelId from CreateChannelPropertiesId when it is constructed; the
        /// public ChannelId setter can still overwrite it afterwards.
        /// </summary>
        public VectorAutoregressionModel()
        {
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }
    }
}
