/*
 * Defines one yield curve model: a name, scalar settings for spline use, forward rate unit and
 * count, and rate calculation, plus a nested set of series definitions. Each scalar setter stores
 * its value through UpdateProperty on a backing field. The field initializers match the
 * ManuscriptProperty defaults that the store loader falls back to. Each new instance gets a fresh
 * channel id, and Copy builds a new instance that keeps only the included series definitions.
 */
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
    /// <summary>
    /// Settings for generating multiple yield curve, each having unique name and series definitions
    /// </summary>
    public partial class YieldCurveModelSetting : ChannelIdPropertiesBase
    {
        /// <summary>
        /// Series definitions
        /// </summary>
        [ManuscriptNestedProperty]
        public YieldCurveSeriesDefinitions SeriesDefinitions { get; } = new YieldCurveSeriesDefinitions();


        public YieldCurveModelSetting()
        {
            // Every constructed setting, copies included, gets its own id; the store loader
            // overwrites this id with the channel's id for settings it creates.
            this.ChannelId = Manuscript.CreateChannelId();
        }

        
        /// <summary>
        /// Create a copy of YieldCurveModelSetting from a YieldCurveModelSetting instance
        /// </summary>
        public static YieldCurveModelSetting Copy(YieldCurveModelSetting source)
        {
            // Name is not copied, so the copy starts with a null Name and its own new ChannelId;
            // HasAnyChannels and IsNew keep their false defaults.
            YieldCurveModelSetting condition = new YieldCurveModelSetting
            {
                UseCubicNaturalSpline = source.UseCubicNaturalSpline,
                CalculationCount = source.CalculationCount,
                CalculationUnit = source.CalculationUnit,
                RateCalculation = source.RateCalculation
            };

            // Only definitions with IsIncluded set are copied, each through
            // YieldCurveSeriesDefinition.Copy. Example: a source with three definitions, one of
            // them excluded, gives a copy that holds two.
            foreach (YieldCurveSeriesDefinition definition in source.SeriesDefinitions.Definitions.Where(d => d.IsIncluded).Select(d => YieldCurveSeriesDefinition.Copy(d)))
            {
                condition.SeriesDefinitions.Definitions.Add(definition);
            }

            return condition;
        }

        private string m_name;

        /// <summary>
        /// A unique name for each yield curve
        /// </summary>
        [ManuscriptProperty("The name of the yield curve model")]
        public string Name
        {
            get => this.m_name;
            set => this.UpdateProperty(ref this.m_name, value, nameof(this.Name));
        }

        private bool m_useCubicNaturalSpline = false;

        /// <summary>
        /// Whether to use cubic natural spline to calculate curve rate
        /// </summary>
        [ManuscriptProperty("Whether to use cubic natural spline to calculate rate", Default = false)]

        public bool UseCubicNaturalSpline
        {
            get => this.m_useCubicNaturalSpline;
            set => this.UpdateProperty(ref this.m_useCubicNaturalSpline, value, nameof(this.UseCubicNaturalSpline));
        }


        private SeriesCalendarFrequency m_calculationUnit = SeriesCalendarFrequency.Monthly;

        [ManuscriptProperty("The forward rate unit", Default = SeriesCalendarFrequency.Monthly)]
        public SeriesCalendarFrequency CalculationUnit
        {
            get => this.m_calculationUnit;
            set => this.UpdateProperty(ref this.m_calculationUnit, value, nameof(this.CalculationUnit));
        }


        /// <summary>
        /// The count is stored as a double; 3 matches the attribute Default.
        /// </summary>
        private double m_calculationCount = 3;

        [ManuscriptProperty("The forward rate count", Default = 3)]
        public double CalculationCount
        {
            get => this.m_calculationCount;
            set => this.UpdateProperty(ref this.m_calculationCount, value, nameof(this.CalculationCount));
        }


        private YieldRateCalculationType m_rateCalculation = YieldRateCalculationType.Spot;

        [ManuscriptProperty("The forward rate count", Default = YieldRateCalculationType.Spot)]
        public YieldRateCalculationType RateCalculation
        {
            get => this.m_rateCalculation;
            set => this.UpdateProperty(ref this.m_rateCalculation, value, nameof(this.RateCalculation));
        }

        /// <summary>
        /// Indicate whether any channel is assigned
        /// </summary>
        public bool HasAnyChannels { get; set; } = false;


        /// <summary>
        /// This flag has no ManuscriptProperty attribute, and the store code never reads or writes
        /// it.
        /// </summary>
        public bool IsNew { get; set; } = false;

        /// <summary>
        /// Checks writes to CalculationCount. Reads pass straight through. Zero or a negative value
        /// throws UserErrorException, and an accepted value goes through the CalculationCount
        /// setter. Direct writes to CalculationCount, including loads from the store, bypass this
        /// check.
        /// </summary>
        public double ActualCalculationCount
        {
            get => this.CalculationCount;
            set
            {
                if (value <= 0) throw new UserErrorException("Value for forward must be greater than 0");
                this.CalculationCount = value;
            }
        }
    }
}
