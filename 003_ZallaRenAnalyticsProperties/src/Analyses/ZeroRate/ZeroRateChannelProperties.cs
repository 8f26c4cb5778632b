/*
 * Holds the per-channel settings of a zero rate series: rate type, maturity unit and count, rate
 * position, cash flows per year, settlement day offset and maturity setting. Every setter passes
 * its backing field by reference to the base class's UpdateProperty. Each property carries a
 * ManuscriptProperty attribute with its label and declared default.
 */
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;

namespace ZallaRen.AnalyticsProperties.Analyses.ZeroRate;

public partial class ZeroRateChannelProperties : PropertyChangedBase
{
    private YieldRateType m_yieldRate;
    /// <summary>
    /// These initializers equal the defaults declared on the Unit, Position, Count and
    /// CashFlowsPerYear attributes, so a newly created instance already holds those values.
    /// </summary>
    private SeriesCalendarFrequency m_unit = SeriesCalendarFrequency.Annual;
    private int m_position = 1;
    private int m_count = 3;
    private int m_cashFlowsPerYear = 1;
    /// <summary>
    /// Left at zero, which equals the declared settlement day offset default.
    /// </summary>
    private int m_tradeDayOffset;
    private ZeroCouponMaturitySettingType m_maturitySetting;

    #region Properties

    [ManuscriptProperty("The rate type of this series", Default = YieldRateType.Effective)]
    public YieldRateType YieldRate
    {
        get => m_yieldRate;
        set => UpdateProperty(ref m_yieldRate, value);
    }

    [ManuscriptProperty("The rate type of this series", Default = 3)]
    public int Count
    {
        get => m_count;
        set => UpdateProperty(ref m_count, value);
    }

    [ManuscriptProperty("The maturity unit", Default = SeriesCalendarFrequency.Annual)]
    public SeriesCalendarFrequency Unit
    {
        get => m_unit;
        set => UpdateProperty(ref m_unit, value);
    }

    [ManuscriptProperty("The settlement day offset", Default = 0)]
    public int TradeDayOffset
    {
        get => m_tradeDayOffset;
        set => UpdateProperty(ref m_tradeDayOffset, value);
    }

    [ManuscriptProperty("The rate position", Default = 1)]
    public int Position
    {
        get => m_position;
        set => UpdateProperty(ref m_position, value);
    }

    [ManuscriptProperty("The cash flows per year", Default = 1)]
    public int CashFlowsPerYear
    {
        get => m_cashFlowsPerYear;
        set => UpdateProperty(ref m_cashFlowsPerYear, value);
    }

    [ManuscriptProperty("The rate position", Default = ZeroCouponMaturitySettingType.Automatic)]
    public ZeroCouponMaturitySettingType MaturitySetting
    {
        get => m_maturitySetting;
        set => UpdateProperty(ref m_maturitySetting, value);
    }

    #endregion
}
