/*
 * Holds the settings of one vector autoregression or VECM model as observable properties and moves
 * them between live objects and a property store. For every setting except the three dates, the
 * field initializer, the Default on its ManuscriptProperty attribute and the literal fallback in
 * LoadRecordFromStoreGenerated are the same value. Most setters go through UpdateProperty, while
 * the two double settings compare approximately before raising OnPropertyChanged. ApplyTo copies
 * settings onto another instance under an optional per-key filter and merges the three nested
 * definition objects. The static constructor registers ApplyVariablesGenerated so document
 * variables reach the nested stores. LoadRecordFromStoreGenerated rebuilds every setting from a
 * store with default fallbacks, then signals completion when the instance implements
 * IManuscriptPropertiesState.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{
    /// <summary>
    /// Two of the implemented interfaces are satisfied by explicit members further down that only
    /// forward. IGeneratedApplyProperties.ApplyPropertiesToTarget forwards to ApplyTo, and
    /// IGeneratedLoadRecord.LoadRecordFromStore forwards to LoadRecordFromStoreGenerated. Both
    /// targets are virtual, so a derived model's overrides are also reached through the interfaces.
    /// Each setting's key in ApplyTo, ApplyVariablesGenerated and the loader is a plain string
    /// literal equal to the property name, so a renamed property needs those literals renamed with
    /// it.
    /// </summary>
    public class VectorAutoregressionModel : ChannelIdPropertiesBase, IGeneratedApplyProperties<VectorAutoregressionModel>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Backing value for Start. It starts as PointInTime.Empty, while the attribute's Default
        /// is an empty string and the loader's last fallback converts an empty string through the
        /// converter. These three are written as different expressions, so keep them in step when
        /// changing any one of them.
        /// </summary>
        private PointInTime m_start = PointInTime.Empty;

        [ManuscriptProperty("The start date", Default = "")]
        public PointInTime Start
        {
            get
            {
                return m_start;
            }
            set
            {
                // UpdateProperty is handed the field by reference along with the key "Start", the
                // same key ApplyTo's filter and the loader use. Every scalar setter follows this
                // pattern except the two doubles.
                this.UpdateProperty(ref m_start, value, "Start");
            }
        }

        /// <summary>
        /// Each new instance draws a fresh ChannelId from Manuscript.CreateChannelId. Neither
        /// ApplyTo nor LoadRecordFromStoreGenerated assigns ChannelId, so a target of ApplyTo, or
        /// an instance filled from a store, keeps the id it got here.
        /// </summary>
        public VectorAutoregressionModel()
            : base()
        {
            this.ChannelId = Manuscript.CreateChannelId();
        }

        /// <summary>
        /// Off by default, and the attribute Default and the loader's fallback are false as well.
        /// The other VECM settings further down (CalculateVecmIntercept, CalculateVecmLinearTrend,
        /// VecmApproach, CointegrationRank) are not tied to this flag anywhere in this class, so
        /// they keep their values whether it is on or off.
        /// </summary>
        private bool m_isVecm = false;

        [ManuscriptProperty("Calculate VECM", Default = false)]
        public bool IsVecm
        {
            get
            {
                return m_isVecm;
            }
            set
            {
                this.UpdateProperty(ref m_isVecm, value, "IsVecm");
            }
        }

        /// <summary>
        /// On by default. A store with no entry and no IPropertyDefault value restores true rather
        /// than false, so an absent key does not switch cointegration tests off.
        /// </summary>
        private bool m_calculateCointegrationTests = true;

        [ManuscriptProperty("Perform cointegration tests", Default = true)]
        public bool CalculateCointegrationTests
        {
            get
            {
                return m_calculateCointegrationTests;
            }
            set
            {
                this.UpdateProperty(ref m_calculateCointegrationTests, value, "CalculateCointegrationTests");
            }
        }

        /// <summary>
        /// Backing value for End, initialized the same way as Start and handled by identical
        /// branches in ApplyTo and the loader. No code in this class compares End against Start or
        /// ForecastEnd.
        /// </summary>
        private PointInTime m_end = PointInTime.Empty;

        [ManuscriptProperty("The end date", Default = "")]
        public PointInTime End
        {
            get
            {
                return m_end;
            }
            set
            {
                this.UpdateProperty(ref m_end, value, "End");
            }
        }

        /// <summary>
        /// The loader assigns null to the three date settings in one branch, which compiles only
        /// because PointInTime is a reference type. Code reading Start, End or ForecastEnd must
        /// therefore allow for null as well as PointInTime.Empty.
        /// </summary>
        private PointInTime m_forecastEnd = PointInTime.Empty;

        [ManuscriptProperty("The forecast end date", Default = "")]
        public PointInTime ForecastEnd
        {
            get
            {
                return m_forecastEnd;
            }
            set
            {
                this.UpdateProperty(ref m_forecastEnd, value, "ForecastEnd");
            }
        }

        /// <summary>
        /// Off by default. It is a separate switch from ConfidenceInterval: changing the
        /// probability does not touch this flag, and ApplyTo and the loader handle the two
        /// independently.
        /// </summary>
        private bool m_useConfidenceInterval = false;

        [ManuscriptProperty("Use confidence interval probability", Default = false)]
        public bool UseConfidenceInterval
        {
            get
            {
                return m_useConfidenceInterval;
            }
            set
            {
                this.UpdateProperty(ref m_useConfidenceInterval, value, "UseConfidenceInterval");
            }
        }

        /// <summary>
        /// Off by default. It is copied and loaded under its own key,
        /// "IncludeParameterUncertainty", separately from UseConfidenceInterval, so setting one
        /// never changes the other.
        /// </summary>
        private bool m_includeParameterUncertainty = false;

        [ManuscriptProperty("Use confidence interval probability", Default = false)]
        public bool IncludeParameterUncertainty
        {
            get
            {
                return m_includeParameterUncertainty;
            }
            set
            {
                this.UpdateProperty(ref m_includeParameterUncertainty, value, "IncludeParameterUncertainty");
            }
        }

        /// <summary>
        /// Defaults to 95, whereas MhmConfidenceLevel further down defaults to 0.05. The two
        /// settings are not on the same scale, so a value must not be moved from one to the other
        /// unchanged.
        /// </summary>
        private double m_confidenceInterval = 95;

        [ManuscriptProperty("The confidence interval probability", Default = 95)]
        public double ConfidenceInterval
        {
            get
            {
                return m_confidenceInterval;
            }
            set
            {
                // Unlike the UpdateProperty setters, doubles are compared with
                // NumericalUtilities.AreValuesApproximatelyEqual. A value that differs from the
                // stored one only within that tolerance is dropped: the field keeps its old value
                // and no change is raised. Setting 90 while the field holds 95 stores 90 and
                // raises "ConfidenceInterval".
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_confidenceInterval))
                {
                    m_confidenceInterval = value;
                    OnPropertyChanged("ConfidenceInterval");
                }
            }
        }

        /// <summary>
        /// On by default. CalculateCointegrationTests, OutputResiduals, UseAutocorrelatedLags and
        /// IsImpulseResponseAccumulated are the four bool settings whose loader fallback is true;
        /// every other bool falls back to false.
        /// </summary>
        private bool m_outputResiduals = true;

        [ManuscriptProperty("Output residual series", Default = true)]
        public bool OutputResiduals
        {
            get
            {
                return m_outputResiduals;
            }
            set
            {
                this.UpdateProperty(ref m_outputResiduals, value, "OutputResiduals");
            }
        }

        /// <summary>
        /// Off by default. Together with OutputExogenous and OutputResiduals it forms the group of
        /// output switches, each copied and loaded under its own key with no dependency on the
        /// others.
        /// </summary>
        private bool m_outputEndogenous = false;

        [ManuscriptProperty("Output the endogenous series", Default = false)]
        public bool OutputEndogenous
        {
            get
            {
                return m_outputEndogenous;
            }
            set
            {
                this.UpdateProperty(ref m_outputEndogenous, value, "OutputEndogenous");
            }
        }

        private bool m_outputExogenous = false;

        [ManuscriptProperty("Output the exogenous series", Default = false)]
        public bool OutputExogenous
        {
            get
            {
                return m_outputExogenous;
            }
            set
            {
                this.UpdateProperty(ref m_outputExogenous, value, "OutputExogenous");
            }
        }

        /// <summary>
        /// On by default. AutocorrelatedLagLength keeps its value whether this is on or off, and
        /// ApplyTo copies both regardless of this flag.
        /// </summary>
        private bool m_useAutocorrelatedLags = true;

        [ManuscriptProperty("Use autocorrelated test lags", Default = true)]
        public bool UseAutocorrelatedLags
        {
            get
            {
                return m_useAutocorrelatedLags;
            }
            set
            {
                this.UpdateProperty(ref m_useAutocorrelatedLags, value, "UseAutocorrelatedLags");
            }
        }

        /// <summary>
        /// An int that defaults to 5. The setter passes any int straight to UpdateProperty, zero
        /// and negative numbers included, and no range is enforced in this class.
        /// </summary>
        private int m_autocorrelatedLagLength = 5;

        [ManuscriptProperty("Autocorrelation test lag number", Default = 5)]
        public int AutocorrelatedLagLength
        {
            get
            {
                return m_autocorrelatedLagLength;
            }
            set
            {
                this.UpdateProperty(ref m_autocorrelatedLagLength, value, "AutocorrelatedLagLength");
            }
        }

        /// <summary>
        /// Off by default. InformationCriteriaType keeps its value, Schwarz unless changed, whether
        /// or not this flag is set.
        /// </summary>
        private bool m_useInformationCriteriaType = false;

        [ManuscriptProperty("Use information criteria type", Default = false)]
        public bool UseInformationCriteriaType
        {
            get
            {
                return m_useInformationCriteriaType;
            }
            set
            {
                this.UpdateProperty(ref m_useInformationCriteriaType, value, "UseInformationCriteriaType");
            }
        }

        /// <summary>
        /// Defaults to Schwarz in the field, the attribute and the loader fallback. The property
        /// has the same name as its enum type, yet C# still resolves
        /// InformationCriteriaType.Schwarz to the enum member inside this class.
        /// </summary>
        private InformationCriteriaType m_informationCriteriaType = InformationCriteriaType.Schwarz;

        [ManuscriptProperty("Endogenous lag information model", Default = InformationCriteriaType.Schwarz)]
        public InformationCriteriaType InformationCriteriaType
        {
            get
            {
                return m_informationCriteriaType;
            }
            set
            {
                this.UpdateProperty(ref m_informationCriteriaType, value, "InformationCriteriaType");
            }
        }

        /// <summary>
        /// Defaults to ResidualUnitary. ImpulseResponseMethod, IsImpulseResponseAccumulated,
        /// ImpulseResponseHorizon, OutputImpulseResponses and the two impulse response channel ids
        /// are separate properties, and nothing here makes one depend on another.
        /// </summary>
        private ImpulseResponseApproach m_impulseResponseMethod = ImpulseResponseApproach.ResidualUnitary;

        [ManuscriptProperty("Impulse response method", Default = ImpulseResponseApproach.ResidualUnitary)]
        public ImpulseResponseApproach ImpulseResponseMethod
        {
            get
            {
                return m_impulseResponseMethod;
            }
            set
            {
                this.UpdateProperty(ref m_impulseResponseMethod, value, "ImpulseResponseMethod");
            }
        }

        /// <summary>
        /// On by default, so a freshly constructed model reports accumulated responses. So does a
        /// model loaded from a store with no such key and no IPropertyDefault value.
        /// </summary>
        private bool m_isImpulseResponseAccumulated = true;

        [ManuscriptProperty("Use information criteria type", Default = true)]
        public bool IsImpulseResponseAccumulated
        {
            get
            {
                return m_isImpulseResponseAccumulated;
            }
            set
            {
                this.UpdateProperty(ref m_isImpulseResponseAccumulated, value, "IsImpulseResponseAccumulated");
            }
        }

        /// <summary>
        /// Defaults to 3, while MaximumExogenousLags defaults to 1. Both are plain ints with no
        /// bound set here, and the loader converts any stored value that is not a boxed int through
        /// the converter.
        /// </summary>
        private int m_maximumEndogenousLags = 3;

        [ManuscriptProperty("Maximum endogenous lags", Default = 3)]
        public int MaximumEndogenousLags
        {
            get
            {
                return m_maximumEndogenousLags;
            }
            set
            {
                this.UpdateProperty(ref m_maximumEndogenousLags, value, "MaximumEndogenousLags");
            }
        }

        private int m_maximumExogenousLags = 1;

        [ManuscriptProperty("Maximum exogenous lags", Default = 1)]
        public int MaximumExogenousLags
        {
            get
            {
                return m_maximumExogenousLags;
            }
            set
            {
                this.UpdateProperty(ref m_maximumExogenousLags, value, "MaximumExogenousLags");
            }
        }

        /// <summary>
        /// Created eagerly so that ApplyTo, which throws when the source's Series is null, works on
        /// a freshly constructed model. The auto-property setter raises no change notification and
        /// accepts null. The loader assigns it only when the factory returns an instance.
        /// </summary>
        [ManuscriptNestedProperty]
        public VectorAutoregressionSeriesDefinitions Series { get; set; } = new VectorAutoregressionSeriesDefinitions();

        /// <summary>
        /// Defaults to "Model 1". Unlike the bool and int settings, Name can be set to null by the
        /// loader when an IPropertyDefault supplies a null default.
        /// </summary>
        private string m_name = "Model 1";

        [ManuscriptProperty("The model name", Default = "Model 1")]
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                this.UpdateProperty(ref m_name, value, "Name");
            }
        }

        /// <summary>
        /// MinimumAutoLags and MaximumAutoLags default to 1 and 2, and MinimumRegressors and
        /// MaximumRegressors likewise default to 1 and 2. Each of the four is set, copied and
        /// loaded independently, so no setter here keeps a minimum at or below its maximum.
        /// </summary>
        private int m_minimumAutoLags = 1;

        [ManuscriptProperty("Minimum automatic lag tests", Default = 1)]
        public int MinimumAutoLags
        {
            get
            {
                return m_minimumAutoLags;
            }
            set
            {
                this.UpdateProperty(ref m_minimumAutoLags, value, "MinimumAutoLags");
            }
        }

        private int m_maximumAutoLags = 2;

        [ManuscriptProperty("Maximum automatic lags tests", Default = 2)]
        public int MaximumAutoLags
        {
            get
            {
                return m_maximumAutoLags;
            }
            set
            {
                this.UpdateProperty(ref m_maximumAutoLags, value, "MaximumAutoLags");
            }
        }

        private int m_minimumRegressors = 1;

        [ManuscriptProperty("Minimum number of regressors", Default = 1)]
        public int MinimumRegressors
        {
            get
            {
                return m_minimumRegressors;
            }
            set
            {
                this.UpdateProperty(ref m_minimumRegressors, value, "MinimumRegressors");
            }
        }

        private int m_maximumRegressors = 2;

        [ManuscriptProperty("Maximum number of regressors", Default = 2)]
        public int MaximumRegressors
        {
            get
            {
                return m_maximumRegressors;
            }
            set
            {
                this.UpdateProperty(ref m_maximumRegressors, value, "MaximumRegressors");
            }
        }

        /// <summary>
        /// Defaults to RegularLags. As with InformationCriteriaType, the property name equals its
        /// enum type name.
        /// </summary>
        private AutomaticVarMethod m_automaticVarMethod = AutomaticVarMethod.RegularLags;

        [ManuscriptProperty("Calculation method for finding best model", Default = AutomaticVarMethod.RegularLags)]
        public AutomaticVarMethod AutomaticVarMethod
        {
            get
            {
                return m_automaticVarMethod;
            }
            set
            {
                this.UpdateProperty(ref m_automaticVarMethod, value, "AutomaticVarMethod");
            }
        }

        /// <summary>
        /// Off by default. The flag is only stored here, and it is copied and loaded like the other
        /// bools.
        /// </summary>
        private bool m_isEigenvalueStabilityRequired = false;

        [ManuscriptProperty("Require stable process", Default = false)]
        public bool IsEigenvalueStabilityRequired
        {
            get
            {
                return m_isEigenvalueStabilityRequired;
            }
            set
            {
                this.UpdateProperty(ref m_isEigenvalueStabilityRequired, value, "IsEigenvalueStabilityRequired");
            }
        }

        /// <summary>
        /// Backing field for MhmConfidenceLevel, despite the different field name. Every key used
        /// for it, in OnPropertyChanged, in ApplyTo and in the loader, is "MhmConfidenceLevel", not
        /// the field's name.
        /// </summary>
        private double m_cointegrationRankTestConfidenceLevel = 0.05;

        [ManuscriptProperty("MHM Confidence level", Default = 0.05)]
        public double MhmConfidenceLevel
        {
            get
            {
                return m_cointegrationRankTestConfidenceLevel;
            }
            set
            {
                // Uses the same approximate-equality guard as ConfidenceInterval, starting from a
                // default of 0.05. Whether a change as small as 0.05 to 0.051 registers depends on
                // the tolerance inside NumericalUtilities; if it does not, the field and listeners
                // see nothing.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_cointegrationRankTestConfidenceLevel))
                {
                    m_cointegrationRankTestConfidenceLevel = value;
                    OnPropertyChanged("MhmConfidenceLevel");
                }
            }
        }

        /// <summary>
        /// Defaults to 1, an int with no bound enforced here. It is stored alongside
        /// CointegrationRankTestApproach and CointegrationTestRankPerspectiveType but is not
        /// derived from either.
        /// </summary>
        private int m_cointegrationRank = 1;

        [ManuscriptProperty("Cointegration rank", Default = 1)]
        public int CointegrationRank
        {
            get
            {
                return m_cointegrationRank;
            }
            set
            {
                this.UpdateProperty(ref m_cointegrationRank, value, "CointegrationRank");
            }
        }

        private VectorErrorCorrectionModelApproach m_vecmApproach = VectorErrorCorrectionModelApproach.Johansen;

        [ManuscriptProperty("VECM approach", Default = VectorErrorCorrectionModelApproach.Johansen)]
        public VectorErrorCorrectionModelApproach VecmApproach
        {
            get
            {
                return m_vecmApproach;
            }
            set
            {
                this.UpdateProperty(ref m_vecmApproach, value, "VecmApproach");
            }
        }

        /// <summary>
        /// CointegrationRankTestApproach and CointegrationTestRankPerspectiveType are two enum
        /// settings of different types, TestStatisticType and CointegrationRankPerspective. Each is
        /// copied and loaded under its own key, and the loader converts any stored value that is
        /// not the exact enum, such as a string, through the converter.
        /// </summary>
        private TestStatisticType m_cointegrationRankTestApproach = TestStatisticType.EigenvalueScaled;

        [ManuscriptProperty("Cointegration rank test approach", Default = TestStatisticType.EigenvalueScaled)]
        public TestStatisticType CointegrationRankTestApproach
        {
            get
            {
                return m_cointegrationRankTestApproach;
            }
            set
            {
                this.UpdateProperty(ref m_cointegrationRankTestApproach, value, "CointegrationRankTestApproach");
            }
        }

        private CointegrationRankPerspective m_cointegrationTestRankPerspectiveType = CointegrationRankPerspective.MaximumEigenvalue;

        [ManuscriptProperty("Cointegration rank test approach", Default = CointegrationRankPerspective.MaximumEigenvalue)]
        public CointegrationRankPerspective CointegrationTestRankPerspectiveType
        {
            get
            {
                return m_cointegrationTestRankPerspectiveType;
            }
            set
            {
                this.UpdateProperty(ref m_cointegrationTestRankPerspectiveType, value, "CointegrationTestRankPerspectiveType");
            }
        }

        /// <summary>
        /// Defaults to 7. Any int is accepted here, including 0.
        /// </summary>
        private int m_impulseResponseHorizon = 7;

        [ManuscriptProperty("Impulse response horizon", Default = 7)]
        public int ImpulseResponseHorizon
        {
            get
            {
                return m_impulseResponseHorizon;
            }
            set
            {
                this.UpdateProperty(ref m_impulseResponseHorizon, value, "ImpulseResponseHorizon");
            }
        }

        private bool m_outputImpulseResponses = false;

        [ManuscriptProperty("Output impulse responses", Default = false)]
        public bool OutputImpulseResponses
        {
            get
            {
                return m_outputImpulseResponses;
            }
            set
            {
                this.UpdateProperty(ref m_outputImpulseResponses, value, "OutputImpulseResponses");
            }
        }

        /// <summary>
        /// CalculateVecmIntercept and CalculateVecmLinearTrend both default to false and are
        /// independent switches; turning one on does not change the other.
        /// </summary>
        private bool m_calculateVecmIntercept = false;

        [ManuscriptProperty("Calculate VECM intercept", Default = false)]
        public bool CalculateVecmIntercept
        {
            get
            {
                return m_calculateVecmIntercept;
            }
            set
            {
                this.UpdateProperty(ref m_calculateVecmIntercept, value, "CalculateVecmIntercept");
            }
        }

        private bool m_calculateVecmLinearTrend = false;

        [ManuscriptProperty("Calculate VECM linear trend", Default = false)]
        public bool CalculateVecmLinearTrend
        {
            get
            {
                return m_calculateVecmLinearTrend;
            }
            set
            {
                this.UpdateProperty(ref m_calculateVecmLinearTrend, value, "CalculateVecmLinearTrend");
            }
        }

        /// <summary>
        /// Has no initializer, so the id starts as null. The attribute gives no Default, and the
        /// loader's fallback is null in every branch where no value is stored.
        /// </summary>
        private string m_impulseResponseVariableChannelId;

        [ManuscriptProperty("The impulse response variable series")]
        public string ImpulseResponseVariableChannelId
        {
            get
            {
                return m_impulseResponseVariableChannelId;
            }
            set
            {
                this.UpdateProperty(ref m_impulseResponseVariableChannelId, value, "ImpulseResponseVariableChannelId");
            }
        }

        /// <summary>
        /// Starts as null, like the variable channel id. ApplyTo copies the equation id before the
        /// variable id, though neither copy reads the other.
        /// </summary>
        private string m_impulseResponseEquationChannelId;

        [ManuscriptProperty("The impulse response equation series")]
        public string ImpulseResponseEquationChannelId
        {
            get
            {
                return m_impulseResponseEquationChannelId;
            }
            set
            {
                this.UpdateProperty(ref m_impulseResponseEquationChannelId, value, "ImpulseResponseEquationChannelId");
            }
        }

        /// <summary>
        /// Unlike the scalar settings, this setter assigns the field directly, with no
        /// UpdateProperty call and no change notification. The loader uses it when the factory
        /// creates an instance, and ApplyTo uses it when the target's value is null.
        /// </summary>
        private SimpleVecmLagDefinitions m_simpleVecmEndogenousLags = new SimpleVecmLagDefinitions();

        [ManuscriptNestedProperty]
        public SimpleVecmLagDefinitions SimpleVecmEndogenousLags
        {
            get
            {
                return m_simpleVecmEndogenousLags;
            }

            set
            {
                m_simpleVecmEndogenousLags = value;
            }
        }

        /// <summary>
        /// Same shape as SimpleVecmEndogenousLags but with its own instance. The two lag sets never
        /// share an object unless a caller assigns the same one to both.
        /// </summary>
        private SimpleVecmLagDefinitions m_simpleVecmExogenousLags = new SimpleVecmLagDefinitions();

        [ManuscriptNestedProperty]
        public SimpleVecmLagDefinitions SimpleVecmExogenousLags
        {
            get
            {
                return m_simpleVecmExogenousLags;
            }

            set
            {
                m_simpleVecmExogenousLags = value;
            }
        }

        /// <summary>
        /// Carries no ManuscriptProperty attribute, and neither ApplyTo nor
        /// LoadRecordFromStoreGenerated touches it. It is therefore neither copied to a target nor
        /// restored from a store.
        /// </summary>
        public bool IsNew
        {
            get;
            set;
        }

        /// <summary>
        /// A static constructor runs once, before the first instance is created or any static
        /// member is used. ApplyVariablesGenerated is therefore registered for this type with
        /// ManuscriptUtilities only from that moment on.
        /// </summary>
        static VectorAutoregressionModel()
        {
            ManuscriptUtilities.RegisterApplyVariables<VectorAutoregressionModel>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Casts the untyped target, so a target of another type throws InvalidCastException. A
        /// null target passes the cast and reaches ApplyTo's ArgumentNullException.
        /// </summary>
        void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((VectorAutoregressionModel)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies each setting from this instance onto target, one key at a time in a fixed order,
        /// ending with the three nested objects. Scalars go through the target's setters, so the
        /// target applies its own change checks. Nested objects are updated in place when the
        /// target already has them. A null filter copies everything; otherwise filter is called
        /// with this instance and the key, and only approved keys are copied. For example, a filter
        /// returning key != "Name" copies every setting except Name.
        /// </summary>
        public virtual void ApplyTo(VectorAutoregressionModel target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            // The filter is evaluated separately for each key. At this level it is called once per
            // key, 40 times when every key is visited, before ApplyProperties2 receives it for the
            // nested objects.
            if (filter == null || filter(this, "Start"))
            {
                target.Start = this.Start;
            }
            if (filter == null || filter(this, "IsVecm"))
            {
                target.IsVecm = this.IsVecm;
            }
            if (filter == null || filter(this, "CalculateCointegrationTests"))
            {
                target.CalculateCointegrationTests = this.CalculateCointegrationTests;
            }
            if (filter == null || filter(this, "End"))
            {
                target.End = this.End;
            }
            if (filter == null || filter(this, "ForecastEnd"))
            {
                target.ForecastEnd = this.ForecastEnd;
            }
            if (filter == null || filter(this, "UseConfidenceInterval"))
            {
                target.UseConfidenceInterval = this.UseConfidenceInterval;
            }
            if (filter == null || filter(this, "IncludeParameterUncertainty"))
            {
                target.IncludeParameterUncertainty = this.IncludeParameterUncertainty;
            }
            // The target's ConfidenceInterval setter applies its approximate comparison. Copying a
            // value within tolerance of the target's current one leaves the target unchanged and
            // raises nothing.
            if (filter == null || filter(this, "ConfidenceInterval"))
            {
                target.ConfidenceInterval = this.ConfidenceInterval;
            }
            if (filter == null || filter(this, "OutputResiduals"))
            {
                target.OutputResiduals = this.OutputResiduals;
            }
            if (filter == null || filter(this, "OutputEndogenous"))
            {
                target.OutputEndogenous = this.OutputEndogenous;
            }
            if (filter == null || filter(this, "OutputExogenous"))
            {
                target.OutputExogenous = this.OutputExogenous;
            }
            if (filter == null || filter(this, "UseAutocorrelatedLags"))
            {
                target.UseAutocorrelatedLags = this.UseAutocorrelatedLags;
            }
            if (filter == null || filter(this, "AutocorrelatedLagLength"))
            {
                target.AutocorrelatedLagLength = this.AutocorrelatedLagLength;
            }
            if (filter == null || filter(this, "UseInformationCriteriaType"))
            {
                target.UseInformationCriteriaType = this.UseInformationCriteriaType;
            }
            if (filter == null || filter(this, "InformationCriteriaType"))
            {
                target.InformationCriteriaType = this.InformationCriteriaType;
            }
            if (filter == null || filter(this, "ImpulseResponseMethod"))
            {
                target.ImpulseResponseMethod = this.ImpulseResponseMethod;
            }
            if (filter == null || filter(this, "IsImpulseResponseAccumulated"))
            {
                target.IsImpulseResponseAccumulated = this.IsImpulseResponseAccumulated;
            }
            if (filter == null || filter(this, "MaximumEndogenousLags"))
            {
                target.MaximumEndogenousLags = this.MaximumEndogenousLags;
            }
            if (filter == null || filter(this, "MaximumExogenousLags"))
            {
                target.MaximumExogenousLags = this.MaximumExogenousLags;
            }
            // Name is copied like any other setting, so after an unfiltered ApplyTo the target
            // carries this model's name. A filter has to exclude "Name" for the target to keep its
            // own.
            if (filter == null || filter(this, "Name"))
            {
                target.Name = this.Name;
            }
            if (filter == null || filter(this, "MinimumAutoLags"))
            {
                target.MinimumAutoLags = this.MinimumAutoLags;
            }
            if (filter == null || filter(this, "MaximumAutoLags"))
            {
                target.MaximumAutoLags = this.MaximumAutoLags;
            }
            if (filter == null || filter(this, "MinimumRegressors"))
            {
                target.MinimumRegressors = this.MinimumRegressors;
            }
            if (filter == null || filter(this, "MaximumRegressors"))
            {
                target.MaximumRegressors = this.MaximumRegressors;
            }
            if (filter == null || filter(this, "AutomaticVarMethod"))
            {
                target.AutomaticVarMethod = this.AutomaticVarMethod;
            }
            if (filter == null || filter(this, "IsEigenvalueStabilityRequired"))
            {
                target.IsEigenvalueStabilityRequired = this.IsEigenvalueStabilityRequired;
            }
            // The key is "MhmConfidenceLevel", the property name, even though the backing field is
            // named after the cointegration rank test.
            if (filter == null || filter(this, "MhmConfidenceLevel"))
            {
                target.MhmConfidenceLevel = this.MhmConfidenceLevel;
            }
            if (filter == null || filter(this, "CointegrationRank"))
            {
                target.CointegrationRank = this.CointegrationRank;
            }
            if (filter == null || filter(this, "VecmApproach"))
            {
                target.VecmApproach = this.VecmApproach;
            }
            if (filter == null || filter(this, "CointegrationRankTestApproach"))
            {
                target.CointegrationRankTestApproach = this.CointegrationRankTestApproach;
            }
            if (filter == null || filter(this, "CointegrationTestRankPerspectiveType"))
            {
                target.CointegrationTestRankPerspectiveType = this.CointegrationTestRankPerspectiveType;
            }
            if (filter == null || filter(this, "ImpulseResponseHorizon"))
            {
                target.ImpulseResponseHorizon = this.ImpulseResponseHorizon;
            }
            if (filter == null || filter(this, "OutputImpulseResponses"))
            {
                target.OutputImpulseResponses = this.OutputImpulseResponses;
            }
            if (filter == null || filter(this, "CalculateVecmIntercept"))
            {
                target.CalculateVecmIntercept = this.CalculateVecmIntercept;
            }
            if (filter == null || filter(this, "CalculateVecmLinearTrend"))
            {
                target.CalculateVecmLinearTrend = this.CalculateVecmLinearTrend;
            }
            if (filter == null || filter(this, "ImpulseResponseEquationChannelId"))
            {
                target.ImpulseResponseEquationChannelId = this.ImpulseResponseEquationChannelId;
            }
            if (filter == null || filter(this, "ImpulseResponseVariableChannelId"))
            {
                target.ImpulseResponseVariableChannelId = this.ImpulseResponseVariableChannelId;
            }
            // Nested objects are merged, not swapped. This model's Series is written into the
            // target's existing Series, so the target keeps its own object and only its contents
            // change.
            if (filter == null || filter(this, "Series"))
            {
                var nestedObjectToClone = this.Series;
                // A null Series on the source stops the copy with ArgumentException. Settings
                // already copied before this point stay on the target, because nothing is rolled
                // back.
                if (nestedObjectToClone == null)
                {
                    throw new ArgumentException("Nested property 'Series' in source must not be null.");
                }
                var nestedTargetObject = target.Series;
                // A Series is created only when the target has none. recordFactory.Create is asked
                // first, with the type, the key and the source object; a null result falls back to
                // a plain new instance. The new object is attached to the target before its
                // contents are filled.
                if (nestedTargetObject == null)
                {
                    nestedTargetObject = (VectorAutoregressionSeriesDefinitions)(recordFactory.Create(typeof(VectorAutoregressionSeriesDefinitions), "Series", nestedObjectToClone) ?? new VectorAutoregressionSeriesDefinitions());
                    target.Series = nestedTargetObject;
                }
                // The same filter is handed down, so keys it rejects inside the nested object are
                // skipped there too. ManuscriptUtilities.ApplyProperties2 performs the nested
                // copy.
                ManuscriptUtilities.ApplyProperties2(nestedObjectToClone, nestedTargetObject, recordFactory, filter);
            }
            // The endogenous and exogenous lag sets share the SimpleVecmLagDefinitions type. They
            // are kept apart only by the key given to the filter and to recordFactory.Create.
            if (filter == null || filter(this, "SimpleVecmEndogenousLags"))
            {
                var nestedObjectToClone = this.SimpleVecmEndogenousLags;
                if (nestedObjectToClone == null)
                {
                    throw new ArgumentException("Nested property 'SimpleVecmEndogenousLags' in source must not be null.");
                }
                var nestedTargetObject = target.SimpleVecmEndogenousLags;
                if (nestedTargetObject == null)
                {
                    // Same factory-or-new fallback as for Series. The key
                    // "SimpleVecmEndogenousLags" lets the factory tell this slot apart from the
                    // exogenous one.
                    nestedTargetObject = (SimpleVecmLagDefinitions)(recordFactory.Create(typeof(SimpleVecmLagDefinitions), "SimpleVecmEndogenousLags", nestedObjectToClone) ?? new SimpleVecmLagDefinitions());
                    target.SimpleVecmEndogenousLags = nestedTargetObject;
                }
                ManuscriptUtilities.ApplyProperties2(nestedObjectToClone, nestedTargetObject, recordFactory, filter);
            }
            // Last step of ApplyTo. It follows the endogenous block exactly, differing only in the
            // key and in which property of source and target it reads and writes.
            if (filter == null || filter(this, "SimpleVecmExogenousLags"))
            {
                var nestedObjectToClone = this.SimpleVecmExogenousLags;
                if (nestedObjectToClone == null)
                {
                    throw new ArgumentException("Nested property 'SimpleVecmExogenousLags' in source must not be null.");
                }
                var nestedTargetObject = target.SimpleVecmExogenousLags;
                if (nestedTargetObject == null)
                {
                    nestedTargetObject = (SimpleVecmLagDefinitions)(recordFactory.Create(typeof(SimpleVecmLagDefinitions), "SimpleVecmExogenousLags", nestedObjectToClone) ?? new SimpleVecmLagDefinitions());
                    target.SimpleVecmExogenousLags = nestedTargetObject;
                }
                ManuscriptUtilities.ApplyProperties2(nestedObjectToClone, nestedTargetObject, recordFactory, filter);
            }
        }

        /// <summary>
        /// Works on property stores rather than on a model instance. For each of the three nested
        /// keys found in __store, it applies the document variables to that nested store, read as
        /// the nested type, and writes the result back under the same key. The scalar settings of
        /// this model are not handled here. ManuscriptUtilities reaches this method through the
        /// registration in the static constructor.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            {
                ManuscriptPropertiesBase __store2;
                // When TryGetNestedProperty returns false, both the variable pass and the
                // write-back are skipped. A store with no entry under "Series" is left exactly as
                // it was.
                if (__store.TryGetNestedProperty("Series", out __store2))
                {
                    __store2.ApplyVariables(typeof(VectorAutoregressionSeriesDefinitions), __variables, __converter);
                    // Writing the nested store back after ApplyVariables makes the parent store
                    // hold the nested values as they stand after variables are applied, not the
                    // store it held before.
                    __store.StoreProperty("Series", __store2.ManuscriptPropertyStore);
                }
            }
            {
                ManuscriptPropertiesBase __store2;
                if (__store.TryGetNestedProperty("SimpleVecmEndogenousLags", out __store2))
                {
                    // The lag-definition type is passed explicitly so ApplyVariables reads the
                    // nested store as SimpleVecmLagDefinitions. The exogenous block below passes
                    // the same type under its own key.
                    __store2.ApplyVariables(typeof(SimpleVecmLagDefinitions), __variables, __converter);
                    __store.StoreProperty("SimpleVecmEndogenousLags", __store2.ManuscriptPropertyStore);
                }
            }
            {
                ManuscriptPropertiesBase __store2;
                if (__store.TryGetNestedProperty("SimpleVecmExogenousLags", out __store2))
                {
                    __store2.ApplyVariables(typeof(SimpleVecmLagDefinitions), __variables, __converter);
                    __store.StoreProperty("SimpleVecmExogenousLags", __store2.ManuscriptPropertyStore);
                }
            }
        }

        /// <summary>
        /// Forwards the interface call to the virtual loader, so a derived type's override also
        /// runs when callers go through IGeneratedLoadRecord.
        /// </summary>
        void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Fills every setting of this instance from __store, one key at a time in a fixed order.
        /// For each scalar, the value comes from the first step that applies. First, a stored value
        /// is used as-is if it already has the property's type and is otherwise converted by
        /// __converter. Next comes a default from IPropertyDefault for that key. Last is a literal
        /// that equals the field initializer, except for the dates. Values go in through the public
        /// setters, so their change checks run during loading. Once the nested objects are set too,
        /// DoneSettingPropertiesFromSet is called when the instance implements
        /// IManuscriptPropertiesState.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            {
                // Any null result from GetPropertyObject, whatever its cause in the store, sends
                // this setting down the default path.
                var __storedValue = __store.GetPropertyObject("Start");
                if (__storedValue != null)
                {
                    // A stored PointInTime is used directly. Anything else, such as a string, goes
                    // through __converter.ChangeType<PointInTime>, and a conversion failure is not
                    // caught here.
                    if (__storedValue is PointInTime vTyped)
                    {
                        this.Start = vTyped;
                    }
                    else
                    {
                        this.Start = __converter.ChangeType<PointInTime>(__storedValue);
                    }
                }
                else
                {
                    // The IPropertyDefault check is made at run time on this instance. Defaults
                    // supplied by its actual type, including a derived type, therefore take
                    // precedence over the literal fallback.
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("Start"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("Start");
                        if (__defaultValue is PointInTime vTyped)
                        {
                            this.Start = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.Start = __converter.ChangeType<PointInTime>(__defaultValue);
                        }
                        else
                        {
                            // For a reference-typed setting such as Start, a null default is
                            // applied as null. The bool, int, double and enum settings instead
                            // keep their current value when the default is null.
                            this.Start = null;
                        }
                    }
                    else
                    {
                        // With no stored value and no default, the date is set to whatever
                        // __converter makes of an empty string. This mirrors the attribute's
                        // Default of "" rather than the field's PointInTime.Empty.
                        this.Start = __converter.ChangeType<PointInTime>("");
                    }
                }
            }
            {
                // A stored value that is not a boxed bool, for example the string "true", is
                // converted with ChangeType<bool>. A boxed bool is assigned without conversion.
                var __storedValue = __store.GetPropertyObject("IsVecm");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.IsVecm = vTyped;
                    }
                    else
                    {
                        this.IsVecm = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("IsVecm"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("IsVecm");
                        // There is no else branch for a null default here, because a bool cannot
                        // hold null. IsVecm then keeps whatever value it had, which on a fresh
                        // instance is the initializer false.
                        if (__defaultValue is bool vTyped)
                        {
                            this.IsVecm = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.IsVecm = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.IsVecm = false;
                    }
                }
            }
            {
                // The fallback true matches the field initializer. Loading from a store with no
                // such key and no default therefore leaves cointegration tests on.
                var __storedValue = __store.GetPropertyObject("CalculateCointegrationTests");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.CalculateCointegrationTests = vTyped;
                    }
                    else
                    {
                        this.CalculateCointegrationTests = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("CalculateCointegrationTests"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("CalculateCointegrationTests");
                        if (__defaultValue is bool vTyped)
                        {
                            this.CalculateCointegrationTests = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.CalculateCointegrationTests = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.CalculateCointegrationTests = true;
                    }
                }
            }
            {
                // End is resolved exactly as Start: stored value, converted if needed; then
                // IPropertyDefault, where a null default yields null; then the converted empty
                // string.
                var __storedValue = __store.GetPropertyObject("End");
                if (__storedValue != null)
                {
                    if (__storedValue is PointInTime vTyped)
                    {
                        this.End = vTyped;
                    }
                    else
                    {
                        this.End = __converter.ChangeType<PointInTime>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("End"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("End");
                        if (__defaultValue is PointInTime vTyped)
                        {
                            this.End = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.End = __converter.ChangeType<PointInTime>(__defaultValue);
                        }
                        else
                        {
                            this.End = null;
                        }
                    }
                    else
                    {
                        this.End = __converter.ChangeType<PointInTime>("");
                    }
                }
            }
            {
                // ForecastEnd follows the same three-step resolution as the other dates. Nothing
                // in the loader relates it to End.
                var __storedValue = __store.GetPropertyObject("ForecastEnd");
                if (__storedValue != null)
                {
                    if (__storedValue is PointInTime vTyped)
                    {
                        this.ForecastEnd = vTyped;
                    }
                    else
                    {
                        this.ForecastEnd = __converter.ChangeType<PointInTime>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("ForecastEnd"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("ForecastEnd");
                        if (__defaultValue is PointInTime vTyped)
                        {
                            this.ForecastEnd = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.ForecastEnd = __converter.ChangeType<PointInTime>(__defaultValue);
                        }
                        else
                        {
                            this.ForecastEnd = null;
                        }
                    }
                    else
                    {
                        this.ForecastEnd = __converter.ChangeType<PointInTime>("");
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("UseConfidenceInterval");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.UseConfidenceInterval = vTyped;
                    }
                    else
                    {
                        this.UseConfidenceInterval = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("UseConfidenceInterval"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("UseConfidenceInterval");
                        if (__defaultValue is bool vTyped)
                        {
                            this.UseConfidenceInterval = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.UseConfidenceInterval = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.UseConfidenceInterval = false;
                    }
                }
            }
            {
                // Loaded under its own key, so a stored value for UseConfidenceInterval has no
                // effect on it.
                var __storedValue = __store.GetPropertyObject("IncludeParameterUncertainty");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.IncludeParameterUncertainty = vTyped;
                    }
                    else
                    {
                        this.IncludeParameterUncertainty = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("IncludeParameterUncertainty"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("IncludeParameterUncertainty");
                        if (__defaultValue is bool vTyped)
                        {
                            this.IncludeParameterUncertainty = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.IncludeParameterUncertainty = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.IncludeParameterUncertainty = false;
                    }
                }
            }
            {
                // A stored whole number, such as a boxed int 90, fails the is double test. It is
                // passed to ChangeType<double> rather than unboxed, and the result then reaches
                // the approximate-compare setter.
                var __storedValue = __store.GetPropertyObject("ConfidenceInterval");
                if (__storedValue != null)
                {
                    if (__storedValue is double vTyped)
                    {
                        this.ConfidenceInterval = vTyped;
                    }
                    else
                    {
                        this.ConfidenceInterval = __converter.ChangeType<double>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("ConfidenceInterval"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("ConfidenceInterval");
                        if (__defaultValue is double vTyped)
                        {
                            this.ConfidenceInterval = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.ConfidenceInterval = __converter.ChangeType<double>(__defaultValue);
                        }
                    }
                    else
                    {
                        // The fallback 95 goes through the setter like any other value. On an
                        // instance already holding 95 it changes nothing and raises no event.
                        this.ConfidenceInterval = 95;
                    }
                }
            }
            {
                // OutputResiduals is one of the four bools that fall back to true, so an empty
                // store leaves residual output on.
                var __storedValue = __store.GetPropertyObject("OutputResiduals");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.OutputResiduals = vTyped;
                    }
                    else
                    {
                        this.OutputResiduals = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("OutputResiduals"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("OutputResiduals");
                        if (__defaultValue is bool vTyped)
                        {
                            this.OutputResiduals = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.OutputResiduals = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.OutputResiduals = true;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("OutputEndogenous");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.OutputEndogenous = vTyped;
                    }
                    else
                    {
                        this.OutputEndogenous = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("OutputEndogenous"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("OutputEndogenous");
                        if (__defaultValue is bool vTyped)
                        {
                            this.OutputEndogenous = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.OutputEndogenous = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.OutputEndogenous = false;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("OutputExogenous");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.OutputExogenous = vTyped;
                    }
                    else
                    {
                        this.OutputExogenous = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("OutputExogenous"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("OutputExogenous");
                        if (__defaultValue is bool vTyped)
                        {
                            this.OutputExogenous = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.OutputExogenous = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.OutputExogenous = false;
                    }
                }
            }
            {
                // UseAutocorrelatedLags is loaded before AutocorrelatedLagLength, but each key is
                // read on its own, so this order has no effect on the values.
                var __storedValue = __store.GetPropertyObject("UseAutocorrelatedLags");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.UseAutocorrelatedLags = vTyped;
                    }
                    else
                    {
                        this.UseAutocorrelatedLags = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("UseAutocorrelatedLags"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("UseAutocorrelatedLags");
                        if (__defaultValue is bool vTyped)
                        {
                            this.UseAutocorrelatedLags = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.UseAutocorrelatedLags = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.UseAutocorrelatedLags = true;
                    }
                }
            }
            {
                // A stored integer of another boxed type, such as a long 5, fails the is int test
                // and is converted through ChangeType<int>. What happens to a value outside the
                // int range is up to the converter.
                var __storedValue = __store.GetPropertyObject("AutocorrelatedLagLength");
                if (__storedValue != null)
                {
                    if (__storedValue is int vTyped)
                    {
                        this.AutocorrelatedLagLength = vTyped;
                    }
                    else
                    {
                        this.AutocorrelatedLagLength = __converter.ChangeType<int>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("AutocorrelatedLagLength"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("AutocorrelatedLagLength");
                        if (__defaultValue is int vTyped)
                        {
                            this.AutocorrelatedLagLength = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.AutocorrelatedLagLength = __converter.ChangeType<int>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.AutocorrelatedLagLength = 5;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("UseInformationCriteriaType");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.UseInformationCriteriaType = vTyped;
                    }
                    else
                    {
                        this.UseInformationCriteriaType = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("UseInformationCriteriaType"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("UseInformationCriteriaType");
                        if (__defaultValue is bool vTyped)
                        {
                            this.UseInformationCriteriaType = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.UseInformationCriteriaType = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.UseInformationCriteriaType = false;
                    }
                }
            }
            {
                // Enum settings take a boxed value of the exact enum type directly. A stored name
                // or number is handed to ChangeType<InformationCriteriaType> instead.
                var __storedValue = __store.GetPropertyObject("InformationCriteriaType");
                if (__storedValue != null)
                {
                    if (__storedValue is InformationCriteriaType vTyped)
                    {
                        this.InformationCriteriaType = vTyped;
                    }
                    else
                    {
                        this.InformationCriteriaType = __converter.ChangeType<InformationCriteriaType>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("InformationCriteriaType"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("InformationCriteriaType");
                        if (__defaultValue is InformationCriteriaType vTyped)
                        {
                            this.InformationCriteriaType = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.InformationCriteriaType = __converter.ChangeType<InformationCriteriaType>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.InformationCriteriaType = InformationCriteriaType.Schwarz;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("ImpulseResponseMethod");
                if (__storedValue != null)
                {
                    if (__storedValue is ImpulseResponseApproach vTyped)
                    {
                        this.ImpulseResponseMethod = vTyped;
                    }
                    else
                    {
                        this.ImpulseResponseMethod = __converter.ChangeType<ImpulseResponseApproach>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("ImpulseResponseMethod"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("ImpulseResponseMethod");
                        if (__defaultValue is ImpulseResponseApproach vTyped)
                        {
                            this.ImpulseResponseMethod = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.ImpulseResponseMethod = __converter.ChangeType<ImpulseResponseApproach>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.ImpulseResponseMethod = ImpulseResponseApproach.ResidualUnitary;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("IsImpulseResponseAccumulated");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.IsImpulseResponseAccumulated = vTyped;
                    }
                    else
                    {
                        this.IsImpulseResponseAccumulated = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("IsImpulseResponseAccumulated"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("IsImpulseResponseAccumulated");
                        if (__defaultValue is bool vTyped)
                        {
                            this.IsImpulseResponseAccumulated = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.IsImpulseResponseAccumulated = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.IsImpulseResponseAccumulated = true;
                    }
                }
            }
            {
                // MaximumEndogenousLags and MaximumExogenousLags fall back to 3 and 1, the same
                // values as their field initializers and attribute defaults.
                var __storedValue = __store.GetPropertyObject("MaximumEndogenousLags");
                if (__storedValue != null)
                {
                    if (__storedValue is int vTyped)
                    {
                        this.MaximumEndogenousLags = vTyped;
                    }
                    else
                    {
                        this.MaximumEndogenousLags = __converter.ChangeType<int>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("MaximumEndogenousLags"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("MaximumEndogenousLags");
                        if (__defaultValue is int vTyped)
                        {
                            this.MaximumEndogenousLags = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.MaximumEndogenousLags = __converter.ChangeType<int>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.MaximumEndogenousLags = 3;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("MaximumExogenousLags");
                if (__storedValue != null)
                {
                    if (__storedValue is int vTyped)
                    {
                        this.MaximumExogenousLags = vTyped;
                    }
                    else
                    {
                        this.MaximumExogenousLags = __converter.ChangeType<int>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("MaximumExogenousLags"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("MaximumExogenousLags");
                        if (__defaultValue is int vTyped)
                        {
                            this.MaximumExogenousLags = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.MaximumExogenousLags = __converter.ChangeType<int>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.MaximumExogenousLags = 1;
                    }
                }
            }
            {
                // Name is the one string setting with a non-null fallback. With nothing stored and
                // no default it becomes "Model 1", while a null default from IPropertyDefault sets
                // it to null.
                var __storedValue = __store.GetPropertyObject("Name");
                if (__storedValue != null)
                {
                    if (__storedValue is string vTyped)
                    {
                        this.Name = vTyped;
                    }
                    else
                    {
                        // A stored non-string, such as a number, is turned into text by
                        // ChangeType<string> rather than rejected.
                        this.Name = __converter.ChangeType<string>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("Name"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("Name");
                        if (__defaultValue is string vTyped)
                        {
                            this.Name = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.Name = __converter.ChangeType<string>(__defaultValue);
                        }
                        else
                        {
                            this.Name = null;
                        }
                    }
                    else
                    {
                        this.Name = "Model 1";
                    }
                }
            }
            {
                // MinimumAutoLags through MaximumRegressors load as four independent ints with
                // fallbacks 1, 2, 1 and 2. No check here compares a minimum with its maximum.
                var __storedValue = __store.GetPropertyObject("MinimumAutoLags");
                if (__storedValue != null)
                {
                    if (__storedValue is int vTyped)
                    {
                        this.MinimumAutoLags = vTyped;
                    }
                    else
                    {
                        this.MinimumAutoLags = __converter.ChangeType<int>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("MinimumAutoLags"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("MinimumAutoLags");
                        if (__defaultValue is int vTyped)
                        {
                            this.MinimumAutoLags = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.MinimumAutoLags = __converter.ChangeType<int>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.MinimumAutoLags = 1;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("MaximumAutoLags");
                if (__storedValue != null)
                {
                    if (__storedValue is int vTyped)
                    {
                        this.MaximumAutoLags = vTyped;
                    }
                    else
                    {
                        this.MaximumAutoLags = __converter.ChangeType<int>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("MaximumAutoLags"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("MaximumAutoLags");
                        if (__defaultValue is int vTyped)
                        {
                            this.MaximumAutoLags = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.MaximumAutoLags = __converter.ChangeType<int>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.MaximumAutoLags = 2;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("MinimumRegressors");
                if (__storedValue != null)
                {
                    if (__storedValue is int vTyped)
                    {
                        this.MinimumRegressors = vTyped;
                    }
                    else
                    {
                        this.MinimumRegressors = __converter.ChangeType<int>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("MinimumRegressors"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("MinimumRegressors");
                        if (__defaultValue is int vTyped)
                        {
                            this.MinimumRegressors = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.MinimumRegressors = __converter.ChangeType<int>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.MinimumRegressors = 1;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("MaximumRegressors");
                if (__storedValue != null)
                {
                    if (__storedValue is int vTyped)
                    {
                        this.MaximumRegressors = vTyped;
                    }
                    else
                    {
                        this.MaximumRegressors = __converter.ChangeType<int>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("MaximumRegressors"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("MaximumRegressors");
                        if (__defaultValue is int vTyped)
                        {
                            this.MaximumRegressors = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.MaximumRegressors = __converter.ChangeType<int>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.MaximumRegressors = 2;
                    }
                }
            }
            {
                // AutomaticVarMethod falls back to RegularLags. As with the other enums, an
                // IPropertyDefault that returns null leaves the current value alone.
                var __storedValue = __store.GetPropertyObject("AutomaticVarMethod");
                if (__storedValue != null)
                {
                    if (__storedValue is AutomaticVarMethod vTyped)
                    {
                        this.AutomaticVarMethod = vTyped;
                    }
                    else
                    {
                        this.AutomaticVarMethod = __converter.ChangeType<AutomaticVarMethod>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("AutomaticVarMethod"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("AutomaticVarMethod");
                        if (__defaultValue is AutomaticVarMethod vTyped)
                        {
                            this.AutomaticVarMethod = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.AutomaticVarMethod = __converter.ChangeType<AutomaticVarMethod>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.AutomaticVarMethod = AutomaticVarMethod.RegularLags;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("IsEigenvalueStabilityRequired");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.IsEigenvalueStabilityRequired = vTyped;
                    }
                    else
                    {
                        this.IsEigenvalueStabilityRequired = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("IsEigenvalueStabilityRequired"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("IsEigenvalueStabilityRequired");
                        if (__defaultValue is bool vTyped)
                        {
                            this.IsEigenvalueStabilityRequired = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.IsEigenvalueStabilityRequired = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.IsEigenvalueStabilityRequired = false;
                    }
                }
            }
            {
                // Stored under "MhmConfidenceLevel" and passed through the approximate-compare
                // setter. A stored level within tolerance of the current one does not register as
                // a change.
                var __storedValue = __store.GetPropertyObject("MhmConfidenceLevel");
                if (__storedValue != null)
                {
                    if (__storedValue is double vTyped)
                    {
                        this.MhmConfidenceLevel = vTyped;
                    }
                    else
                    {
                        this.MhmConfidenceLevel = __converter.ChangeType<double>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("MhmConfidenceLevel"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("MhmConfidenceLevel");
                        if (__defaultValue is double vTyped)
                        {
                            this.MhmConfidenceLevel = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.MhmConfidenceLevel = __converter.ChangeType<double>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.MhmConfidenceLevel = 0.05;
                    }
                }
            }
            {
                // CointegrationRank falls back to 1 and is loaded as a plain int, independently of
                // IsVecm.
                var __storedValue = __store.GetPropertyObject("CointegrationRank");
                if (__storedValue != null)
                {
                    if (__storedValue is int vTyped)
                    {
                        this.CointegrationRank = vTyped;
                    }
                    else
                    {
                        this.CointegrationRank = __converter.ChangeType<int>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("CointegrationRank"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("CointegrationRank");
                        if (__defaultValue is int vTyped)
                        {
                            this.CointegrationRank = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.CointegrationRank = __converter.ChangeType<int>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.CointegrationRank = 1;
                    }
                }
            }
            {
                // VecmApproach, CointegrationRankTestApproach and
                // CointegrationTestRankPerspectiveType load as three separate enums. Their
                // fallbacks are Johansen, EigenvalueScaled and MaximumEigenvalue.
                var __storedValue = __store.GetPropertyObject("VecmApproach");
                if (__storedValue != null)
                {
                    if (__storedValue is VectorErrorCorrectionModelApproach vTyped)
                    {
                        this.VecmApproach = vTyped;
                    }
                    else
                    {
                        this.VecmApproach = __converter.ChangeType<VectorErrorCorrectionModelApproach>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("VecmApproach"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("VecmApproach");
                        if (__defaultValue is VectorErrorCorrectionModelApproach vTyped)
                        {
                            this.VecmApproach = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.VecmApproach = __converter.ChangeType<VectorErrorCorrectionModelApproach>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.VecmApproach = VectorErrorCorrectionModelApproach.Johansen;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("CointegrationRankTestApproach");
                if (__storedValue != null)
                {
                    if (__storedValue is TestStatisticType vTyped)
                    {
                        this.CointegrationRankTestApproach = vTyped;
                    }
                    else
                    {
                        this.CointegrationRankTestApproach = __converter.ChangeType<TestStatisticType>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("CointegrationRankTestApproach"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("CointegrationRankTestApproach");
                        if (__defaultValue is TestStatisticType vTyped)
                        {
                            this.CointegrationRankTestApproach = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.CointegrationRankTestApproach = __converter.ChangeType<TestStatisticType>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.CointegrationRankTestApproach = TestStatisticType.EigenvalueScaled;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("CointegrationTestRankPerspectiveType");
                if (__storedValue != null)
                {
                    if (__storedValue is CointegrationRankPerspective vTyped)
                    {
                        this.CointegrationTestRankPerspectiveType = vTyped;
                    }
                    else
                    {
                        this.CointegrationTestRankPerspectiveType = __converter.ChangeType<CointegrationRankPerspective>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("CointegrationTestRankPerspectiveType"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("CointegrationTestRankPerspectiveType");
                        if (__defaultValue is CointegrationRankPerspective vTyped)
                        {
                            this.CointegrationTestRankPerspectiveType = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.CointegrationTestRankPerspectiveType = __converter.ChangeType<CointegrationRankPerspective>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.CointegrationTestRankPerspectiveType = CointegrationRankPerspective.MaximumEigenvalue;
                    }
                }
            }
            {
                // ImpulseResponseHorizon falls back to 7, matching its initializer. A stored 0 or
                // negative value is accepted as-is.
                var __storedValue = __store.GetPropertyObject("ImpulseResponseHorizon");
                if (__storedValue != null)
                {
                    if (__storedValue is int vTyped)
                    {
                        this.ImpulseResponseHorizon = vTyped;
                    }
                    else
                    {
                        this.ImpulseResponseHorizon = __converter.ChangeType<int>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("ImpulseResponseHorizon"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("ImpulseResponseHorizon");
                        if (__defaultValue is int vTyped)
                        {
                            this.ImpulseResponseHorizon = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.ImpulseResponseHorizon = __converter.ChangeType<int>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.ImpulseResponseHorizon = 7;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("OutputImpulseResponses");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.OutputImpulseResponses = vTyped;
                    }
                    else
                    {
                        this.OutputImpulseResponses = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("OutputImpulseResponses"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("OutputImpulseResponses");
                        if (__defaultValue is bool vTyped)
                        {
                            this.OutputImpulseResponses = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.OutputImpulseResponses = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.OutputImpulseResponses = false;
                    }
                }
            }
            {
                // The two VECM term switches, CalculateVecmIntercept and CalculateVecmLinearTrend,
                // both fall back to false.
                var __storedValue = __store.GetPropertyObject("CalculateVecmIntercept");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.CalculateVecmIntercept = vTyped;
                    }
                    else
                    {
                        this.CalculateVecmIntercept = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("CalculateVecmIntercept"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("CalculateVecmIntercept");
                        if (__defaultValue is bool vTyped)
                        {
                            this.CalculateVecmIntercept = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.CalculateVecmIntercept = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.CalculateVecmIntercept = false;
                    }
                }
            }
            {
                var __storedValue = __store.GetPropertyObject("CalculateVecmLinearTrend");
                if (__storedValue != null)
                {
                    if (__storedValue is bool vTyped)
                    {
                        this.CalculateVecmLinearTrend = vTyped;
                    }
                    else
                    {
                        this.CalculateVecmLinearTrend = __converter.ChangeType<bool>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("CalculateVecmLinearTrend"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("CalculateVecmLinearTrend");
                        if (__defaultValue is bool vTyped)
                        {
                            this.CalculateVecmLinearTrend = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.CalculateVecmLinearTrend = __converter.ChangeType<bool>(__defaultValue);
                        }
                    }
                    else
                    {
                        this.CalculateVecmLinearTrend = false;
                    }
                }
            }
            {
                // The channel ids are read in the same order ApplyTo copies them, equation first.
                // With nothing stored, each ends up null unless IPropertyDefault supplies a
                // non-null value.
                var __storedValue = __store.GetPropertyObject("ImpulseResponseEquationChannelId");
                if (__storedValue != null)
                {
                    if (__storedValue is string vTyped)
                    {
                        this.ImpulseResponseEquationChannelId = vTyped;
                    }
                    else
                    {
                        this.ImpulseResponseEquationChannelId = __converter.ChangeType<string>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("ImpulseResponseEquationChannelId"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("ImpulseResponseEquationChannelId");
                        if (__defaultValue is string vTyped)
                        {
                            this.ImpulseResponseEquationChannelId = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.ImpulseResponseEquationChannelId = __converter.ChangeType<string>(__defaultValue);
                        }
                        else
                        {
                            this.ImpulseResponseEquationChannelId = null;
                        }
                    }
                    else
                    {
                        this.ImpulseResponseEquationChannelId = null;
                    }
                }
            }
            {
                // Both the null-default branch and the no-default branch set null. A previous
                // value is therefore cleared whenever the key is absent and no non-null default
                // exists.
                var __storedValue = __store.GetPropertyObject("ImpulseResponseVariableChannelId");
                if (__storedValue != null)
                {
                    if (__storedValue is string vTyped)
                    {
                        this.ImpulseResponseVariableChannelId = vTyped;
                    }
                    else
                    {
                        this.ImpulseResponseVariableChannelId = __converter.ChangeType<string>(__storedValue);
                    }
                }
                else
                {
                    if (this is IPropertyDefault pdef && pdef.HasDefaultValue("ImpulseResponseVariableChannelId"))
                    {
                        var __defaultValue = pdef.GetDefaultValue("ImpulseResponseVariableChannelId");
                        if (__defaultValue is string vTyped)
                        {
                            this.ImpulseResponseVariableChannelId = vTyped;
                        }
                        else if (__defaultValue != null)
                        {
                            this.ImpulseResponseVariableChannelId = __converter.ChangeType<string>(__defaultValue);
                        }
                        else
                        {
                            this.ImpulseResponseVariableChannelId = null;
                        }
                    }
                    else
                    {
                        this.ImpulseResponseVariableChannelId = null;
                    }
                }
            }
            {
                // The nested entry is read as an ImmutableSearchTree. Any other kind of stored
                // object becomes null through the as cast, like a missing one, and is replaced by
                // an empty tree, so the nested load still runs with nothing stored.
                var __store2 = __store.GetPropertyObject("Series") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var __value = this.Series;
                // An existing Series is loaded in place and keeps its identity; the property
                // itself is not reassigned.
                if (__value != null)
                {
                    var __nestedStore = new AnalysisChannelProperties("Series", __store2 ?? global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    __nestedStore.LoadRecord<VectorAutoregressionSeriesDefinitions>(__value, __converter, __factory);
                }
                else
                {
                    var __nestedStore = new AnalysisChannelProperties("Series", __store2 ?? global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    // Without an existing Series, the factory is asked for an instance, given the
                    // key and the wrapped nested store. A null from the factory leaves Series
                    // null, and a later ApplyTo from this instance would then stop with
                    // ArgumentException at the Series step.
                    var __nestedInstance = (VectorAutoregressionSeriesDefinitions)__factory.Create(typeof(VectorAutoregressionSeriesDefinitions), "Series", __nestedStore);
                    if (__nestedInstance != null)
                    {
                        __nestedStore.LoadRecord<VectorAutoregressionSeriesDefinitions>(__nestedInstance, __converter, __factory);
                        this.Series = __nestedInstance;
                    }
                }
            }
            {
                // The endogenous lag set follows the same load-in-place-or-create pattern under
                // its own key, "SimpleVecmEndogenousLags".
                var __store2 = __store.GetPropertyObject("SimpleVecmEndogenousLags") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var __value = this.SimpleVecmEndogenousLags;
                if (__value != null)
                {
                    var __nestedStore = new AnalysisChannelProperties("SimpleVecmEndogenousLags", __store2 ?? global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    __nestedStore.LoadRecord<SimpleVecmLagDefinitions>(__value, __converter, __factory);
                }
                else
                {
                    var __nestedStore = new AnalysisChannelProperties("SimpleVecmEndogenousLags", __store2 ?? global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    var __nestedInstance = (SimpleVecmLagDefinitions)__factory.Create(typeof(SimpleVecmLagDefinitions), "SimpleVecmEndogenousLags", __nestedStore);
                    if (__nestedInstance != null)
                    {
                        __nestedStore.LoadRecord<SimpleVecmLagDefinitions>(__nestedInstance, __converter, __factory);
                        this.SimpleVecmEndogenousLags = __nestedInstance;
                    }
                }
            }
            {
                // The exogenous lag set is the last property loaded. DoneSettingPropertiesFromSet
                // runs only after it, so a state-aware instance gets the completion call with
                // every setting and nested object already in place.
                var __store2 = __store.GetPropertyObject("SimpleVecmExogenousLags") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var __value = this.SimpleVecmExogenousLags;
                if (__value != null)
                {
                    var __nestedStore = new AnalysisChannelProperties("SimpleVecmExogenousLags", __store2 ?? global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    __nestedStore.LoadRecord<SimpleVecmLagDefinitions>(__value, __converter, __factory);
                }
                else
                {
                    var __nestedStore = new AnalysisChannelProperties("SimpleVecmExogenousLags", __store2 ?? global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    var __nestedInstance = (SimpleVecmLagDefinitions)__factory.Create(typeof(SimpleVecmLagDefinitions), "SimpleVecmExogenousLags", __nestedStore);
                    if (__nestedInstance != null)
                    {
                        __nestedStore.LoadRecord<SimpleVecmLagDefinitions>(__nestedInstance, __converter, __factory);
                        this.SimpleVecmExogenousLags = __nestedInstance;
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
