/*
 * Per-channel settings for X13 seasonal adjustment: the method and series type, a holiday choice,
 * which automatic detections and models to apply, whether to skip series that are already
 * adjusted, and which extra components to compute along with the channel ids that receive them.
 * Values marked ManuscriptProperty carry declared defaults, while the PresentationProperty ones
 * hold the channel's default method, stock-series flags and the available holiday regressors.
 * Nearly every setter goes through UpdateProperty on its backing field, and five flags start true
 * in their field initializers, matching their declared defaults.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public class SeasonalAdjustmentX13ChannelProperties : ListChannelBase
    {
        private SeasonalAdjustmentX13Method m_defaultMethod;

        /// <summary>
        /// IsStockSeries holds the channel's current stock-series state and IsStockSeriesByDefault
        /// its default; the class keeps them as two separate values without linking them.
        /// </summary>
        private bool m_isStockSeries;

        private bool m_isStockSeriesByDefault;

        /// <summary>
        /// DefaultMethod, IsStockSeries, IsStockSeriesByDefault and Holidays are marked
        /// PresentationProperty rather than ManuscriptProperty, and carry no declared default.
        /// </summary>
        [PresentationProperty]
        public SeasonalAdjustmentX13Method DefaultMethod
        {
            get
            {
                return m_defaultMethod;
            }

            set
            {
                UpdateProperty(ref m_defaultMethod, value);
            }
        }

        [PresentationProperty]
        public bool IsStockSeries
        {
            get
            {
                return m_isStockSeries;
            }

            set
            {
                UpdateProperty(ref m_isStockSeries, value);
            }
        }

        [PresentationProperty]
        public bool IsStockSeriesByDefault
        {
            get
            {
                return m_isStockSeriesByDefault;
            }

            set
            {
                UpdateProperty(ref m_isStockSeriesByDefault, value);
            }
        }

        private SeasonalAdjustmentX13Method m_method;

        /// <summary>
        /// The setter replaces the whole collection reference; as an IReadOnlyCollection it offers
        /// no way to add or remove entries through this property.
        /// </summary>
        [PresentationProperty]
        public IReadOnlyCollection<HolidayRegressorInformation> Holidays
        {
            get
            {
                return m_holidays;
            }

            set
            {
                UpdateProperty(ref m_holidays, value);
            }
        }

        /// <summary>
        /// Method is the only setting in this class flagged DirectsOtherProperties.
        /// </summary>
        [ManuscriptProperty("Seasonal adjustment method", Default = SeasonalAdjustmentX13Method.None, DirectsOtherProperties = true)]
        public SeasonalAdjustmentX13Method Method
        {
            get
            {
                return m_method;
            }

            set
            {
                UpdateProperty(ref m_method, value);
            }
        }

        private bool m_useConstantRegression;

        private bool m_calculateSeasonalComponent;

        private bool m_calculateIrregularComponent;

        [ManuscriptProperty("Seasonal adjustment series type", Default = SeasonalAdjustmentSeriesType.Auto)]
        public SeasonalAdjustmentSeriesType SeriesType
        {
            get
            {
                return m_seriesType;
            }

            set
            {
                UpdateProperty(ref m_seriesType, value);
            }
        }

        private SeasonalAdjustmentSeriesType m_seriesType;

        /// <summary>
        /// UseARIMA, trading day detection, Easter detection, IsConditional and outlier detection
        /// all start true here, so a fresh instance already agrees with their declared defaults of
        /// true.
        /// </summary>
        private bool m_useARIMA = true;

        private bool m_useTradingDayDetection = true;

        private bool m_useEasterDetection = true;

        private bool m_isConditional = true;

        /// <summary>
        /// The three Calculate flags start false, matching their declared defaults, and the three
        /// output channel ids below start null.
        /// </summary>
        private bool m_calculateTrend;

        private string m_seasonalTrendChannelId;

        private string m_seasonalComponentChannelId;

        private string m_irregularComponentChannelId;

        private bool m_useAutoDetectOutlier = true;

        /// <summary>
        /// Backed by the m_holiday field declared at the end of the class, and set through
        /// UpdateProperty like the other strings.
        /// </summary>
        [ManuscriptProperty("Seasonal adjustment series type", Default = "")]
        public string HolidayType
        {
            get
            {
                return m_holiday;
            }

            set
            {
                UpdateProperty(ref m_holiday, value);
            }
        }

        [ManuscriptProperty("Use the ARIMA analysis", Default = true)]
        public bool UseARIMA
        {
            get
            {
                return m_useARIMA;
            }

            set
            {
                UpdateProperty(ref m_useARIMA, value);
            }
        }

        [ManuscriptProperty("Use the automatic trading day effect detection", Default = true)]
        public bool UseTradingDayDetection
        {
            get
            {
                return m_useTradingDayDetection;
            }

            set
            {
                UpdateProperty(ref m_useTradingDayDetection, value);
            }
        }

        [ManuscriptProperty("Use the automatic Easter effect detection", Default = true)]
        public bool UseEasterDetection
        {
            get
            {
                return m_useEasterDetection;
            }

            set
            {
                UpdateProperty(ref m_useEasterDetection, value);
            }
        }

        /// <summary>
        /// Unlike the other setters, this one assigns the field directly and raises
        /// OnPropertyChanged with the literal name "UseConstantRegression" on every set, whether or
        /// not the value changes; that literal must be kept in step if the property is renamed.
        /// </summary>
        [ManuscriptProperty("Use constant regression trend", Default = false)]
        public bool UseConstantRegression
        {
            get
            {
                return m_useConstantRegression;
            }

            set
            {
                m_useConstantRegression = value;
                OnPropertyChanged("UseConstantRegression");
            }
        }

        /// <summary>
        /// The declared description says adjustment is skipped for a series that is already
        /// adjusted; this class itself only stores the flag.
        /// </summary>
        [ManuscriptProperty("Do no apply seasonal adjustment if the series is already adjusted", Default = true)]
        public bool IsConditional
        {
            get
            {
                return m_isConditional;
            }

            set
            {
                UpdateProperty(ref m_isConditional, value);
            }
        }

        [ManuscriptProperty("Calculate the seasonal adjustment trend", Default = false)]
        public bool CalculateTrend
        {
            get
            {
                return m_calculateTrend;
            }

            set
            {
                UpdateProperty(ref m_calculateTrend, value);
            }
        }

        /// <summary>
        /// This id is stored independently of CalculateTrend, and nothing here sets or clears it
        /// when that flag changes; the same holds for the seasonal and irregular component ids and
        /// their flags.
        /// </summary>
        [ManuscriptProperty("Channel Id for seasonal trend output.")]
        public string SeasonalTrendChannelId
        {
            get
            {
                return m_seasonalTrendChannelId;
            }

            set
            {
                UpdateProperty(ref m_seasonalTrendChannelId, value);
            }
        }

        [ManuscriptProperty("Channel Id for seasonal component output.")]
        public string SeasonalComponentChannelId
        {
            get
            {
                return m_seasonalComponentChannelId;
            }

            set
            {
                UpdateProperty(ref m_seasonalComponentChannelId, value);
            }
        }

        [ManuscriptProperty("Channel Id for irregular component output.")]
        public string IrregularComponentChannelId
        {
            get
            {
                return m_irregularComponentChannelId;
            }

            set
            {
                UpdateProperty(ref m_irregularComponentChannelId, value);
            }
        }

        [ManuscriptProperty("Calculate the seasonal component", Default = false)]
        public bool CalculateSeasonalComponent
        {
            get
            {
                return m_calculateSeasonalComponent;
            }

            set
            {
                UpdateProperty(ref m_calculateSeasonalComponent, value);
            }
        }

        [ManuscriptProperty("Calculate the irregular component", Default = false)]
        public bool CalculateIrregularComponent
        {
            get
            {
                return m_calculateIrregularComponent;
            }

            set
            {
                UpdateProperty(ref m_calculateIrregularComponent, value);
            }
        }

        [ManuscriptProperty("Use auto detect outlier", Default = true)]
        public bool UseAutoDetectOutlier
        {
            get
            {
                return m_useAutoDetectOutlier;
            }

            set
            {
                UpdateProperty(ref m_useAutoDetectOutlier, value);
            }
        }

        /// <summary>
        /// Backing fields for Holidays and HolidayType, declared after the properties that use
        /// them; they have no initializers, so they start null.
        /// </summary>
        private IReadOnlyCollection<HolidayRegressorInformation> m_holidays;

        private string m_holiday;
    }
}
