/*
 * Stores a time-chart value label's offsets, custom and displayed text, expression context, and an
 * identifier kept paired with a PointInTime. Setting OrnamentId, directly or through
 * IChannelItem.AnalysisChannelId, parses it into PointInTime, and setting a different PointInTime
 * writes its string form back, both via PointInTimeConverter with the current culture.
 */
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart;

/// <summary>
/// Holds all the channel details of a channel. 
/// </summary>
public partial class ValueLabelProperties : PropertyChangedBase, IChannelItem
{
    private string m_ornamentId;
    private PointInTime m_pointInTime;
    /// <summary>
    /// Both offsets start at 5, matching the Default = 5 on their ManuscriptProperty attributes.
    /// </summary>
    private double m_verticalOffset = 5;
    private double m_horizontalOffset = 5;
    private string m_customLabelText;
    private string m_labelText;
    private IExpressionContextData m_expressionContext;

    [PresentationProperty]
    public string LabelText
    {
        get => m_labelText;
        set => UpdateProperty(ref m_labelText, value);
    }

    /// <summary>
    /// JsonIgnore keeps the expression context out of JSON serialization.
    /// </summary>
    [PresentationProperty]
    [JsonIgnore]
    public IExpressionContextData ExpressionContext
    {
        get => m_expressionContext;
        set => UpdateProperty(ref m_expressionContext, value);
    }

    /// <summary>
    /// Explicit interface member, reachable only through an IChannelItem reference; it reads and
    /// writes OrnamentId.
    /// </summary>
    string IChannelItem.AnalysisChannelId
    {
        get
        {
            return OrnamentId;
        }
        set
        {
            OrnamentId = value;
        }
    }

    [ManuscriptChannelIdProperty]
    public string OrnamentId
    {
        get => m_ornamentId;
        // Stores the string, then derives m_pointInTime from it so both fields describe the same
        // point.
        set
        {
            m_ornamentId = value;
            PointInTimeConverter converter = new PointInTimeConverter();
            m_pointInTime = (PointInTime) converter.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, value);
        }
    }

    public PointInTime PointInTime
    {
        get => m_pointInTime;
        set
        {
            // Reconverts only when the value differs, so assigning an equal PointInTime leaves the
            // stored OrnamentId string untouched.
            if (m_pointInTime != value)
            {
                m_pointInTime = value;
                PointInTimeConverter converter = new PointInTimeConverter();
                m_ornamentId = (string) converter.ConvertToString(null, System.Globalization.CultureInfo.CurrentCulture, m_pointInTime);
            }
        }
    }

    [ManuscriptProperty("Value label vertical offset", Default = 5)]
    public double VerticalOffset
    {
        get => m_verticalOffset;
        set => UpdateProperty(ref m_verticalOffset, value);
    }

    [ManuscriptProperty("Value label horizontal offset", Default = 5)]
    public double HorizontalOffset
    {
        get => m_horizontalOffset;
        set => UpdateProperty(ref m_horizontalOffset, value);
    }

    [ManuscriptProperty("Value label text")]
    public string CustomLabelText
    {
        get => m_customLabelText;
        set => UpdateProperty(ref m_customLabelText, value);
    }
}
