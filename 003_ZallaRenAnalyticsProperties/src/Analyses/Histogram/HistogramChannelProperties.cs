/*
 * Holds the settings of one histogram channel: the ids of the output channels for the
 * normal-distribution series and the x and y axes, the distribution type, mean, standard
 * deviation, calculation method, bin width or automatic binning, and a start and end range.
 * Setters go through UpdateProperty, except the three doubles, which compare within a tolerance
 * and then call OnPropertyChanged. ApplyTo first copies the base channel settings and then these
 * onto another instance, each one gated by an optional filter. LoadRecordFromStoreGenerated lets
 * the base class load first, fills each property here through HistogramPropertyLoader.TryLoad, and
 * then signals that setting from the store is done.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses.Histogram
{
    public class HistogramChannelProperties : ListChannelBase
    {
        #region Private Fields

        /// <summary>
        /// The three channel ids start as null, and the loader's fallback for each of them is also
        /// null.
        /// </summary>
        private string m_normalDistributionOutputChannelId;
        private string m_outputChannelIdXAxis;
        private string m_outputChannelIdYAxis;
        /// <summary>
        /// These initialisers match the attribute defaults and the loader fallbacks: automatic
        /// binning on and a bin width of 1.06.
        /// </summary>
        private bool m_isAutoBinSize = true;
        private double m_binWidth = 1.06;
        /// <summary>
        /// Both range bounds start as PointInTime.Empty, while the loader's fallback converts an
        /// empty string to PointInTime instead.
        /// </summary>
        private PointInTime m_startRange = PointInTime.Empty;
        private PointInTime m_endRange = PointInTime.Empty;
        private HistogramNormalDistributionType m_normalDistributionType;
        private double m_mean;
        private double m_stdDev;
        private HistogramChannelCalculationMethod m_method;

        #endregion

        #region Public Properties

        [ManuscriptProperty("Channel id for normal distribution.")]
        public string NormalDistributionOutputChannelId
        {
            get
            {
                return m_normalDistributionOutputChannelId;
            }
            set
            {
                this.UpdateProperty(ref m_normalDistributionOutputChannelId, value, "NormalDistributionOutputChannelId");
            }
        }

        [ManuscriptProperty("Channel id for x axis.")]
        public string OutputChannelIdXAxis
        {
            get
            {
                return m_outputChannelIdXAxis;
            }
            set
            {
                this.UpdateProperty(ref m_outputChannelIdXAxis, value, "OutputChannelIdXAxis");
            }
        }

        [ManuscriptProperty("Channel id for y axis.")]
        public string OutputChannelIdYAxis
        {
            get
            {
                return m_outputChannelIdYAxis;
            }
            set
            {
                this.UpdateProperty(ref m_outputChannelIdYAxis, value, "OutputChannelIdYAxis");
            }
        }

        [ManuscriptProperty("Include density/distribution series", Default = HistogramNormalDistributionType.None)]
        public HistogramNormalDistributionType NormalDistributionType
        {
            get
            {
                return m_normalDistributionType;
            }
            set
            {
                this.UpdateProperty(ref m_normalDistributionType, value, "NormalDistributionType");
            }
        }

        [ManuscriptProperty("The mean value", Default = double.NaN)]
        public double Mean
        {
            get
            {
                return m_mean;
            }

            set
            {
                // The comparison uses a tolerance rather than ==, so a value that differs only by
                // rounding leaves the field as it is and raises no notification.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_mean))
                {
                    m_mean = value;

                    OnPropertyChanged("Mean");
                }
            }
        }

        [ManuscriptProperty("The standard deviation value", Default = double.NaN)]
        public double StdDev
        {
            get
            {
                return m_stdDev;
            }

            set
            {
                // This uses the same tolerance check as Mean, so a near-equal standard deviation
                // is ignored.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_stdDev))
                {
                    m_stdDev = value;

                    OnPropertyChanged("StdDev");
                }
            }
        }

        [ManuscriptProperty("The start range", Default = HistogramChannelCalculationMethod.None)]
        public HistogramChannelCalculationMethod Method
        {
            get
            {
                return m_method;
            }
            set
            {
                this.UpdateProperty(ref m_method, value, "Method");
            }
        }

        /// <summary>
        /// Bin width.
        /// </summary>
        [ManuscriptProperty("The bin width", Default = 1.06)]
        public double BinWidth
        {
            get
            {
                return m_binWidth;
            }

            set
            {
                // The tolerance check means a width within the comparison tolerance of the current
                // one keeps the old value and raises no BinWidth notification.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_binWidth))
                {
                    m_binWidth = value;

                    OnPropertyChanged("BinWidth");
                }
            }
        }

        /// <summary>
        /// Auto size bins.
        /// </summary>
        [ManuscriptProperty("Use auto bin width", Default = true)]
        public bool IsAutoBinSize
        {
            get
            {
                return m_isAutoBinSize;
            }

            set
            {
                this.UpdateProperty(ref m_isAutoBinSize, value, "IsAutoBinSize");
            }
        }

        [ManuscriptProperty("The start range", Default = "")]
        public PointInTime StartRange
        {
            get
            {
                return m_startRange;
            }
            set
            {
                this.UpdateProperty(ref m_startRange, value, "StartRange");
            }
        }

        [ManuscriptProperty("The end range", Default = "")]
        public PointInTime EndRange
        {
            get
            {
                return m_endRange;
            }
            set
            {
                this.UpdateProperty(ref m_endRange, value, "EndRange");
            }
        }

        #endregion Public Properties

        /// <summary>
        /// This runs once, before the type is first used, and registers ApplyVariablesGenerated
        /// with ManuscriptUtilities for this class.
        /// </summary>
        static HistogramChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<HistogramChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// A null target throws before anything is copied, so a partial copy cannot happen on that
        /// path.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            // Base channel properties are copied before the type check, so they reach any
            // ListChannelBase target.
            base.ApplyTo(target, recordFactory, filter);
            // The pattern match binds the typed target; for any other ListChannelBase subclass,
            // only the base copy above takes effect.
            if (!(target is HistogramChannelProperties histogramChannelProperties))
            {
                return;
            }

            // A null filter copies every property. Otherwise the filter gets this source and the
            // property name, and a false result leaves that target property untouched. Each copy
            // goes through the target's setter and its change handling.
            if (filter == null || filter(this, "NormalDistributionOutputChannelId"))
            {
                histogramChannelProperties.NormalDistributionOutputChannelId = NormalDistributionOutputChannelId;
            }
            if (filter == null || filter(this, "OutputChannelIdXAxis"))
            {
                histogramChannelProperties.OutputChannelIdXAxis = OutputChannelIdXAxis;
            }
            if (filter == null || filter(this, "OutputChannelIdYAxis"))
            {
                histogramChannelProperties.OutputChannelIdYAxis = OutputChannelIdYAxis;
            }
            if (filter == null || filter(this, "NormalDistributionType"))
            {
                histogramChannelProperties.NormalDistributionType = NormalDistributionType;
            }
            if (filter == null || filter(this, "Mean"))
            {
                // Mean, StdDev and BinWidth go through the target's tolerance check, so copying a
                // near-equal double does not overwrite or notify.
                histogramChannelProperties.Mean = Mean;
            }
            if (filter == null || filter(this, "StdDev"))
            {
                histogramChannelProperties.StdDev = StdDev;
            }
            if (filter == null || filter(this, "Method"))
            {
                histogramChannelProperties.Method = Method;
            }
            if (filter == null || filter(this, "BinWidth"))
            {
                histogramChannelProperties.BinWidth = BinWidth;
            }
            if (filter == null || filter(this, "IsAutoBinSize"))
            {
                histogramChannelProperties.IsAutoBinSize = IsAutoBinSize;
            }
            if (filter == null || filter(this, "StartRange"))
            {
                histogramChannelProperties.StartRange = StartRange;
            }
            if (filter == null || filter(this, "EndRange"))
            {
                histogramChannelProperties.EndRange = EndRange;
            }
        }

        /// <summary>
        /// This passes typeof(ListChannelBase) as the type, not this class, together with the
        /// store, the variables and the converter.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), store, variables, converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            // Base properties load first. Each histogram property is then assigned only when
            // TryLoad returns true, so a value-type property whose declared default is null keeps
            // its current value. After all assignments, owners that implement
            // IManuscriptPropertiesState are told that loading is done.
            base.LoadRecordFromStoreGenerated(store, converter, factory);

            if (HistogramPropertyLoader.TryLoad<string>(store, converter, this, "NormalDistributionOutputChannelId", () => null, out string normalDistributionOutputChannelId))
            {
                NormalDistributionOutputChannelId = normalDistributionOutputChannelId;
            }
            if (HistogramPropertyLoader.TryLoad<string>(store, converter, this, "OutputChannelIdXAxis", () => null, out string outputChannelIdXAxis))
            {
                OutputChannelIdXAxis = outputChannelIdXAxis;
            }
            if (HistogramPropertyLoader.TryLoad<string>(store, converter, this, "OutputChannelIdYAxis", () => null, out string outputChannelIdYAxis))
            {
                OutputChannelIdYAxis = outputChannelIdYAxis;
            }
            if (HistogramPropertyLoader.TryLoad<HistogramNormalDistributionType>(store, converter, this, "NormalDistributionType", () => HistogramNormalDistributionType.None, out HistogramNormalDistributionType normalDistributionType))
            {
                NormalDistributionType = normalDistributionType;
            }
            // The NaN fallback matches the attribute default: with no stored value and no declared
            // default, Mean becomes NaN, and StdDev below does the same.
            if (HistogramPropertyLoader.TryLoad<double>(store, converter, this, "Mean", () => double.NaN, out double mean))
            {
                Mean = mean;
            }
            if (HistogramPropertyLoader.TryLoad<double>(store, converter, this, "StdDev", () => double.NaN, out double stdDev))
            {
                StdDev = stdDev;
            }
            if (HistogramPropertyLoader.TryLoad<HistogramChannelCalculationMethod>(store, converter, this, "Method", () => HistogramChannelCalculationMethod.None, out HistogramChannelCalculationMethod method))
            {
                Method = method;
            }
            // Worked case: with nothing stored and no declared default, this fallback runs and
            // BinWidth becomes 1.06. A stored double 2.5 is used as is.
            if (HistogramPropertyLoader.TryLoad<double>(store, converter, this, "BinWidth", () => 1.06, out double binWidth))
            {
                BinWidth = binWidth;
            }
            if (HistogramPropertyLoader.TryLoad<bool>(store, converter, this, "IsAutoBinSize", () => true, out bool isAutoBinSize))
            {
                IsAutoBinSize = isAutoBinSize;
            }
            // The fallback converts an empty string to PointInTime with the current converter,
            // mirroring the attribute default of an empty string.
            if (HistogramPropertyLoader.TryLoad<PointInTime>(store, converter, this, "StartRange", () => ConverterExtensions.ChangeType<PointInTime>(converter, ""), out PointInTime startRange))
            {
                StartRange = startRange;
            }
            if (HistogramPropertyLoader.TryLoad<PointInTime>(store, converter, this, "EndRange", () => ConverterExtensions.ChangeType<PointInTime>(converter, ""), out PointInTime endRange))
            {
                EndRange = endRange;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
