/*
 * Holds the settings of a time chart graph group on top of the shared graph settings: group type,
 * pane id, group and graph margins, a short description and the list of sub-graph settings. The
 * group type passed to the constructor is stored twice, once as the current value and once as the
 * default. The HasDefaultValue and GetDefaultValue overrides report that default for
 * "GraphGroupType" and pass every other property name on to the base class. Most setters raise
 * change notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.ComponentModel;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Collections;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
  public class TimeChartGraphGroupProperties : TimeChartGraphProperties
  {
    /// <summary>
    /// Kept apart from m_graphGroupType so GetDefaultValue still returns the constructor value
    /// after the group type has been changed.
    /// </summary>
    private readonly GraphGroupType m_defaultGraphGroupType;

    private GraphGroupType m_graphGroupType;

    /// <summary>
    /// NaN is the starting margin here and for m_graphMargin, matching the Default given in the
    /// GroupMargin and GraphMargin attributes.
    /// </summary>
    private double m_groupMargin = Double.NaN;

    private double m_graphMargin = Double.NaN;

    private string m_paneId;

    private string m_shortDescription;

    /// <summary>
    /// Line width and marker size go to the base class; the group type seeds both the current value
    /// and the default.
    /// </summary>
    public TimeChartGraphGroupProperties(GraphGroupType defaultGraphGroupType, double defaultLineWidth, double defaultMarkerSize)
      : base(defaultLineWidth, defaultMarkerSize)
    {
      m_defaultGraphGroupType = defaultGraphGroupType;
      m_graphGroupType = defaultGraphGroupType;
      SubGraphs = new ObservableCollection<TimeChartSubGraphProperties>();
    }

    public GraphGroupInformation GroupInformation
    {
      // Looked up from the current GraphGroupType on every read, so it follows later changes of
      // the group type.
      get { return GraphGroupInformation.GroupInformationFromType(GraphGroupType); }
    }

    [PresentationProperty]
    public string AutoGroupId { get; set; }

    [PresentationProperty]
    public string ShortDescription
    {
      get { return m_shortDescription; }
      set { UpdateProperty(ref m_shortDescription, value); }
    }

    [ManuscriptProperty("Pane id")]
    public string PaneId
    {
      get { return m_paneId; }
      set
      {
        if(m_paneId != value)
        {
          // The event args are built before the field is overwritten, so they carry both the old
          // and the new pane id.
          var eventArgs = new WithValuesPropertyChangedEventArgs("PaneId", m_paneId, value);
          m_paneId = value;
          OnPropertyChanged(eventArgs);
        }
      }
    }

    [ManuscriptProperty("Graph group type")]
    public GraphGroupType GraphGroupType
    {
      get { return m_graphGroupType; }
      set { UpdateProperty(ref m_graphGroupType, value); }
    }

    [ManuscriptProperty("Group margin", Default = Double.NaN)]
    public double GroupMargin
    {
      get { return m_groupMargin; }
      set { UpdateProperty(ref m_groupMargin, value); }
    }

    [ManuscriptProperty("Graph margin", Default = Double.NaN)]
    public double GraphMargin
    {
      get { return m_graphMargin; }
      set { UpdateProperty(ref m_graphMargin, value); }
    }

    [ManuscriptChannelsProperty]
    public ObservableCollection<TimeChartSubGraphProperties> SubGraphs { get; protected set; }

    public override bool HasDefaultValue(string propertyName)
    {
      // Only the group type is handled here; any other name is answered by the base class list.
      if(propertyName == "GraphGroupType")
      {
        return true;
      }

      return base.HasDefaultValue(propertyName);
    }

    public override object GetDefaultValue(string propertyName)
    {
      if(propertyName == "GraphGroupType")
      {
        return m_defaultGraphGroupType;
      }

      return base.GetDefaultValue(propertyName);
    }
  }
}
