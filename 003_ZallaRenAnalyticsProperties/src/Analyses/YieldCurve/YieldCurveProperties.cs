/*
 * Top-level yield curve analysis properties: the yield rate type and output unit as scalar
 * settings, plus the nested ModelSettings and DateDefinitions, both settable and created inline.
 * The attribute defaults Effective and Rate are the values used when the store holds nothing and
 * no IPropertyDefault default exists.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
    public partial class YieldCurveProperties : PropertyChangedBase
    {
        [ManuscriptNestedProperty]
        public YieldCurveModelSettings ModelSettings { get; set; } = new YieldCurveModelSettings();
        [ManuscriptNestedProperty]
        public YieldCurveDateDefinitions DateDefinitions { get; set; } = new YieldCurveDateDefinitions();

        /// <summary>
        /// No initializer, so until a value is set or loaded this holds the enum's zero value, not
        /// necessarily Effective.
        /// </summary>
        private YieldRateType m_yieldRate;

        [ManuscriptProperty("The selected yield rate", Default = YieldRateType.Effective)]
        public YieldRateType YieldRate
        {
            get => this.m_yieldRate;
            set => this.UpdateProperty(ref this.m_yieldRate, value, nameof(this.YieldRate));
        }


        private YieldCurveOutputUnitType m_outputUnit = YieldCurveOutputUnitType.Rate;

        [ManuscriptProperty("The selected yield rate", Default = YieldCurveOutputUnitType.Rate)]
        public YieldCurveOutputUnitType OutputUnit
        {
            get => this.m_outputUnit;
            set => this.UpdateProperty(ref this.m_outputUnit, value, nameof(this.OutputUnit));
        }

    }
}
