/*
 * Holds the settings for a correlation analysis: an estimation sample range given by two
 * PointInTime bounds, and a lag span from StartLag to EndLag. Each setter goes through
 * UpdateProperty from PropertyChangedBase. The ManuscriptProperty defaults match the fallbacks
 * used by the generated loader in the other half of this partial class.
 */
#pragma warning disable CS1591
namespace ZallaRen.AnalyticsProperties.Analyses.Correlation;

using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

public partial class CorrelationProperties : PropertyChangedBase
{
    /// <summary>
    /// Both range bounds start as PointInTime.Empty. Their attributes declare an empty-string
    /// default, and the generated loader converts that default instead of using this initializer.
    /// </summary>
    private ZallaRen.Common.Entities.PointInTime m_calculationRangeStart = ZallaRen.Common.Entities.PointInTime.Empty;
    private ZallaRen.Common.Entities.PointInTime m_calculationRangeEnd = ZallaRen.Common.Entities.PointInTime.Empty;
    /// <summary>
    /// The initial lags of -4 and 4 match the attribute defaults and the loader's fallbacks. A new
    /// instance therefore agrees with one loaded from a store that has no lags and no declared
    /// default.
    /// </summary>
    private int m_startLag = -4;
    private int m_endLag = 4;

    [ManuscriptProperty("Start of estimation sample range", Default = "")]
    public ZallaRen.Common.Entities.PointInTime CalculationRangeStart
    {
        get
        {
            return this.m_calculationRangeStart;
        }

        set
        {
            this.UpdateProperty(ref this.m_calculationRangeStart, value);
        }
    }

    [ManuscriptProperty("End of estimation sample range", Default = "")]
    public ZallaRen.Common.Entities.PointInTime CalculationRangeEnd
    {
        get
        {
            return this.m_calculationRangeEnd;
        }

        set
        {
            this.UpdateProperty(ref this.m_calculationRangeEnd, value);
        }
    }

    /// <summary>
    /// Gets or sets the start offset.
    /// </summary>
    [ManuscriptProperty("The start lag", Default = -4)]
    public int StartLag
    {
        get
        {
            return this.m_startLag;
        }

        set
        {
            this.UpdateProperty(ref this.m_startLag, value);
        }
    }

    /// <summary>
    /// Gets or sets the end offset.
    /// </summary>
    [ManuscriptProperty("The end lag", Default = 4)]
    public int EndLag
    {
        get
        {
            return this.m_endLag;
        }

        set
        {
            this.UpdateProperty(ref this.m_endLag, value);
        }
    }
}
#pragma warning restore CS1591
