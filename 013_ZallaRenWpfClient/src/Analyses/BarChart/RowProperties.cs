/*
 * Holds settings for one row: a PointInTime attributed PersistOnlyWhenOtherChanges, and an Index
 * marked as a presentation property. The PointInTime field starts at PointInTime.Empty, which
 * matches the attribute's empty-string Default.
 */
using System.Xml.Serialization;

using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
  public class RowProperties : ChannelPropertiesBase, IOrderedChannelProperties
  {
    public RowProperties()  { }

    [ManuscriptProperty("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
    public PointInTime PointInTime
    {
      get => m_pointInTime;
      set => UpdateProperty(ref m_pointInTime, value);
    }

    [PresentationProperty]
    public int Index
    {
      get => m_index;
      set => UpdateProperty(ref m_index, value);
    }

    private PointInTime m_pointInTime = PointInTime.Empty;
    private int         m_index;
  }
}
