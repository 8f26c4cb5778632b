/*
 * Holds per-channel ARIMA settings: a method choice, autoregressive and moving average lag counts,
 * a difference and a constant flag. Each setter passes its private backing field by reference to
 * the inherited UpdateProperty, so every write goes through one path. Each property carries a
 * ManuscriptProperty attribute with a description and a default.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Arima;

public class ArimaChannelProperties : PropertyChangedBase
{
    /// <summary>
    /// Starts as None, the enum's zero value, which matches the declared default.
    /// </summary>
    private ArimaMethod m_method;
    [ManuscriptProperty(
        "ARIMA method",
        Default = ArimaMethod.None
    )]
    public ArimaMethod Method
    {
        get => m_method;
        set => UpdateProperty(ref m_method, value);
    }

    private int m_movingAverageLags;
    [ManuscriptProperty(
        "The number of moving average lags",
        Default = 0
    )]
    public int MovingAverageLags
    {
        get => m_movingAverageLags;
        set => UpdateProperty(ref m_movingAverageLags, value);
    }

    private int m_difference;
    [ManuscriptProperty(
        "The difference",
        Default = 0
    )]
    public int Difference
    {
        get => m_difference;
        set => UpdateProperty(ref m_difference, value);
    }

    private bool m_constant;
    [ManuscriptProperty(
        "Use a constant",
        Default = 0
    )]
    public bool Constant
    {
        get => m_constant;
        set => UpdateProperty(ref m_constant, value);
    }

    private int m_autoRegressiveLags;
    [ManuscriptProperty(
        "The number of autoregressive lags",
        Default = 0
    )]
    public int AutoRegressiveLags
    {
        get => m_autoRegressiveLags;
        set => UpdateProperty(ref m_autoRegressiveLags, value);
    }
}
