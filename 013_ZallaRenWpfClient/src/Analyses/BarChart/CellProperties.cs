/*
 * Holds the formatting for one channel's cell: text and font from the base, plus a channel id, a
 * source value id, a point in time, an index, colours and emphasis. Every property except the
 * channel id is set through UpdateProperty.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart;

public class CellProperties : TextProperties, IOrderedChannelProperties, ICalendarIndexItem
{
  private string m_sourceId;

  private int m_index;

  private GradientColor m_backgroundColor;

  private GradientColor m_foregroundColor;

  private bool m_isBold;

  private bool m_isItalic;

  /// <summary>
  /// The value starts as PointInTime.Empty, not null, so the getter returns Empty until a value is
  /// assigned.
  /// </summary>
  private PointInTime m_pointInTime = PointInTime.Empty;

  /// <summary>
  /// A new default FontProperties is created for each instance, so parameterless instances never
  /// share one font object.
  /// </summary>
  public CellProperties() : this(new FontProperties()) {}

  public CellProperties(FontProperties font) : base(font) {}

  /// <summary>
  /// This is a plain auto-property, so unlike the other properties, setting it does not go through
  /// UpdateProperty.
  /// </summary>
  [ManuscriptChannelIdProperty]
  public string AnalysisChannelId { get; set; }

  [ManuscriptProperty("Source id", Default = "", PersistOnlyWhenOtherChanges = true)]
  public string ValueId {
    get => m_sourceId;
    set => UpdateProperty(ref m_sourceId, value);
  }

  [ManuscriptProperty("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
  public PointInTime PointInTime {
    get => m_pointInTime;
    set => UpdateProperty(ref m_pointInTime, value);
  }

  [PresentationProperty]
  public int Index {
    get => m_index;
    set => UpdateProperty(ref m_index, value);
  }

  [PresentationProperty]
  public GradientColor BackgroundColor {
    get => m_backgroundColor;
    set => UpdateProperty(ref m_backgroundColor, value);
  }

  [PresentationProperty]
  public GradientColor ForegroundColor {
    get => m_foregroundColor;
    set => UpdateProperty(ref m_foregroundColor, value);
  }

  [PresentationProperty]
  public bool IsBold {
    get => m_isBold;
    set => UpdateProperty(ref m_isBold, value);
  }

  [PresentationProperty]
  public bool IsItalic {
    get => m_isItalic;
    set => UpdateProperty(ref m_isItalic, value);
  }
}
