#pragma warning disable CS1591
namespace ZallaRen.AnalyticsProperties.Analyses.Correlation;

using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

public partial class CorrelationChannelProperties : ListChannelBase
{
    private string m_correlationChannelId = null;

    /// <summary>
    /// Not saved with the document, so after loading it keeps its current value.
    /// </summary>
    private bool m_isOrdinal = false;

    /// <summary>
    /// Gets or sets the channel id of the channel to correlate to.
    /// </summary>
    /// <value>The channel id of the correlation channel.</value>
    [ManuscriptProperty("Channel id for channel to correlate to", Default = default(string))]
    public string CorrelationChannelId
    {
        get
        {
            return this.m_correlationChannelId;
        }

        set
        {
            this.UpdateProperty(ref this.m_correlationChannelId, value);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the correlation is calculated using ordinal ranks.
    /// </summary>
    [PresentationProperty]
    public bool IsOrdinal
    {
        get
        {
            return this.m_isOrdinal;
        }

        set
        {
            this.UpdateProperty(ref this.m_isOrdinal, value);
        }
    }
}
#pragma warning restore CS1591
