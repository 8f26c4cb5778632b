/*
 * Per-channel rate settings for a zero-rate input series: rate type, maturity as a whole count of
 * calendar units, settlement day offset, rate position, cash flows per year and how the maturity
 * is set.
 */
using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    using ZallaRen.Analytics.Analyses.YieldCurve;
    using ZallaRen.Analytics.Document;
    using ZallaRen.DataSeries;
    using ZallaRen.Utilities;

    public class ZeroRateChannelProperties : PropertyChangedBase
    {
        /// <summary>
        /// Count, Unit, TradeDayOffset, Position and CashFlowsPerYear start at their attributes'
        /// Default values; m_yieldRate and m_maturitySetting start at their enum's default value.
        /// </summary>
        private YieldRateType m_yieldRate;
        private int m_count = 3;
        private SeriesCalendarFrequency m_unit = SeriesCalendarFrequency.Month;
        private int m_tradeDayOffset;
        private int m_position = 1;
        private int m_cashFlowsPerYear = 1;
        private ZeroCouponMaturitySettingType m_maturitySetting;

        [ManuscriptProperty("The rate type of this series", Default = YieldRateType.Effective)]
        public YieldRateType YieldRate
        {
            get => this.m_yieldRate;
            set => this.UpdateProperty(ref this.m_yieldRate, value);
        }

        /// <summary>
        /// An int here, whereas ZeroCouponOutputDefinition stores its maturity count as a double
        /// and validates it; no check is made on this value.
        /// </summary>
        [ManuscriptProperty("The rate type of this series", Default = 3)]
        public int Count
        {
            get => this.m_count;
            set => this.UpdateProperty(ref this.m_count, value);
        }

        [ManuscriptProperty("The maturity unit", Default = SeriesCalendarFrequency.Month)]
        public SeriesCalendarFrequency Unit
        {
            get => this.m_unit;
            set => this.UpdateProperty(ref this.m_unit, value);
        }

        [ManuscriptProperty("The settlement day offset", Default = 0)]
        public int TradeDayOffset
        {
            get => this.m_tradeDayOffset;
            set => this.UpdateProperty(ref this.m_tradeDayOffset, value);
        }

        [ManuscriptProperty("The rate position", Default = 1)]
        public int Position
        {
            get => this.m_position;
            set => this.UpdateProperty(ref this.m_position, value);
        }

        /// <summary>
        /// No bound is checked here; zero or negative values are stored as given.
        /// </summary>
        [ManuscriptProperty("The cash flows per year", Default = 1)]
        public int CashFlowsPerYear
        {
            get => this.m_cashFlowsPerYear;
            set => this.UpdateProperty(ref this.m_cashFlowsPerYear, value);
        }

        [ManuscriptProperty("The rate position", Default = ZeroCouponMaturitySettingType.Automatic)]
        public ZeroCouponMaturitySettingType MaturitySetting
        {
            get => this.m_maturitySetting;
            set => this.UpdateProperty(ref this.m_maturitySetting, value);
        }
    }
}
