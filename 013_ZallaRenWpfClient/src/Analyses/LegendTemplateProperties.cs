/*
 * Holds the display settings of a chart legend as observable properties. The class is generic over
 * the border and font settings types, so a caller chooses which BorderTemplateProperties and
 * FontTemplateProperties types fill it. Every setter passes its private field by reference to
 * UpdateProperty from PropertyChangedBase. Each of the thirteen value settings carries a
 * ManuscriptProperty attribute with a caption and a Default, while Border and Font are marked as
 * nested properties so their own settings sit beneath this object. Each value setting also has a
 * string companion ending in Source, flagged IsSource, whose VariableTargets names that one
 * setting.
 */
using System.Windows;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses
{
  /// <summary>
  /// The constraints guarantee that Border and Font are at least the base template types, so a
  /// subclass or closed generic can supply richer border and font settings while this class keeps
  /// the legend-wide ones.
  /// </summary>
  [ManuscriptGenerator]
  public class LegendTemplateProperties<TBorderProperties, TFontProperties> : PropertyChangedBase
    where TBorderProperties : BorderTemplateProperties where TFontProperties : FontTemplateProperties
  {
    /// <summary>
    /// No initializer or constructor here creates the nested settings, so both fields stay null
    /// until the Border and Font setters are called; code reading Border or Font must allow for
    /// null.
    /// </summary>
    private TFontProperties m_font;
    private TBorderProperties m_border;
    /// <summary>
    /// The three visibility flags start true, so a new instance shows the legend, the analysis and
    /// the list description before any stored setting is applied.
    /// </summary>
    private bool m_showAnalysisInLegend = true;
    private bool m_showListDescriptionInLegend = true;
    private bool m_showLegend = true;
    /// <summary>
    /// Layout mode and location have no initializer and start at the zero value of their enums.
    /// </summary>
    private LegendLayoutMode m_layoutMode;
    private LegendLocation m_location;
    private double m_margin = 2;
    private HorizontalAlignment m_alignment = HorizontalAlignment.Stretch;
    private int m_sampleSize = 8;
    /// <summary>
    /// Starts as NaN, and NaN never equals itself, so code testing this value must use double.IsNaN
    /// rather than ==.
    /// </summary>
    private double m_sampleWidth = double.NaN;
    private bool m_hideForecast;
    private bool m_isReversed;
    private double m_distance;
    private double m_spacing = 4;

    [ManuscriptProperty("Legend location", Default = LegendLocation.Bottom)]
    public LegendLocation Location
    {
      get { return m_location; }
      set { UpdateProperty(ref m_location, value); }
    }

    [ManuscriptProperty("Show analysis in legend", Default = true)]
    public bool ShowAnalysisInLegend
    {
      get { return m_showAnalysisInLegend; }
      set { UpdateProperty(ref m_showAnalysisInLegend, value); }
    }

    [ManuscriptProperty("Show list description in legend", Default = true)]
    public bool ShowListDescriptionInLegend
    {
      get { return m_showListDescriptionInLegend; }
      set { UpdateProperty(ref m_showListDescriptionInLegend, value); }
    }

    [ManuscriptProperty("Show legend", Default = true)]
    public bool ShowLegend
    {
      get { return m_showLegend; }
      set { UpdateProperty(ref m_showLegend, value); }
    }

    /// <summary>
    /// Setting Border replaces the whole reference; edits to members of the nested object do not
    /// pass through this setter.
    /// </summary>
    [ManuscriptNestedProperty]
    public TBorderProperties Border
    {
      get { return m_border; }
      set { UpdateProperty(ref m_border, value); }
    }

    /// <summary>
    /// As with Border, assigning Font swaps the object, while changes made inside it bypass this
    /// setter.
    /// </summary>
    [ManuscriptNestedProperty]
    public TFontProperties Font
    {
      get { return m_font; }
      set { UpdateProperty(ref m_font, value); }
    }

    [ManuscriptProperty("Legend layout mode", Default = LegendLayoutMode.Wrap)]
    public LegendLayoutMode LayoutMode
    {
      get { return m_layoutMode; }
      set { UpdateProperty(ref m_layoutMode, value); }
    }

    [ManuscriptProperty("Legend margin", Default = 4d)]
    public double Margin
    {
      get { return m_margin; }
      set { UpdateProperty(ref m_margin, value); }
    }

    [ManuscriptProperty("Legend alignment", Default = HorizontalAlignment.Stretch)]
    public HorizontalAlignment Alignment
    {
      get { return m_alignment; }
      set { UpdateProperty(ref m_alignment, value); }
    }

    [ManuscriptProperty("Sample size", Default = 10)]
    public int SampleSize
    {
      get { return m_sampleSize; }
      set { UpdateProperty(ref m_sampleSize, value); }
    }

    [ManuscriptProperty("Sample length", Default = double.NaN)]
    public double SampleWidth
    {
      get { return m_sampleWidth; }
      set { UpdateProperty(ref m_sampleWidth, value); }
    }

    [ManuscriptProperty("Hide forecast", Default = false)]
    public bool HideForecast
    {
      get { return m_hideForecast; }
      set { UpdateProperty(ref m_hideForecast, value); }
    }

    [ManuscriptProperty("Show legend items in reverse order", Default = false)]
    public bool IsReversed
    {
      get { return m_isReversed; }
      set { UpdateProperty(ref m_isReversed, value); }
    }


    [ManuscriptProperty("Distance from legend to next element", Default = 0d)]
    public double Distance
    {
      get { return m_distance; }
      set { UpdateProperty(ref m_distance, value); }
    }

    [ManuscriptProperty("Spacing", Default = 6d)]
    public double Spacing
    {
      get { return m_spacing; }
      set { UpdateProperty(ref m_spacing, value); }
    }

    /// <summary>
    /// Each Source string is linked to exactly one setting through nameof inside VariableTargets.
    /// Renaming that property carries the link along, and deleting it stops the build instead of
    /// leaving a stale name.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Location) })]
    public string LocationSource
    {
      get { return m_locationSource; }
      set { UpdateProperty(ref m_locationSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowAnalysisInLegend) })]
    public string ShowAnalysisInLegendSource
    {
      get { return m_showAnalysisInLegendSource; }
      set { UpdateProperty(ref m_showAnalysisInLegendSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowListDescriptionInLegend) })]
    public string ShowListDescriptionInLegendSource
    {
      get { return m_showListDescriptionInLegendSource; }
      set { UpdateProperty(ref m_showListDescriptionInLegendSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowLegend) })]
    public string ShowLegendSource
    {
      get { return m_showLegendSource; }
      set { UpdateProperty(ref m_showLegendSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LayoutMode) })]
    public string LayoutModeSource
    {
      get { return m_layoutModeSource; }
      set { UpdateProperty(ref m_layoutModeSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Margin) })]
    public string MarginSource
    {
      get { return m_marginSource; }
      set { UpdateProperty(ref m_marginSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Alignment) })]
    public string AlignmentSource
    {
      get { return m_alignmentSource; }
      set { UpdateProperty(ref m_alignmentSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(SampleSize) })]
    public string SampleSizeSource
    {
      get { return m_sampleSizeSource; }
      set { UpdateProperty(ref m_sampleSizeSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(SampleWidth) })]
    public string SampleWidthSource
    {
      get { return m_sampleWidthSource; }
      set { UpdateProperty(ref m_sampleWidthSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(HideForecast) })]
    public string HideForecastSource
    {
      get { return m_hideForecastSource; }
      set { UpdateProperty(ref m_hideForecastSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsReversed) })]
    public string IsReversedSource
    {
      get { return m_isReversedSource; }
      set { UpdateProperty(ref m_isReversedSource, value); }
    }


    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Distance) })]
    public string DistanceSource
    {
      get { return m_distanceSource; }
      set { UpdateProperty(ref m_distanceSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Spacing) })]
    public string SpacingSource
    {
      get { return m_spacingSource; }
      set { UpdateProperty(ref m_spacingSource, value); }
    }

    /// <summary>
    /// Backing fields for the thirteen Source strings; they have no initializer, so every source
    /// starts null.
    /// </summary>
    private string m_locationSource;
    private string m_showAnalysisInLegendSource;
    private string m_showListDescriptionInLegendSource;
    private string m_showLegendSource;
    private string m_layoutModeSource;
    private string m_marginSource;
    private string m_alignmentSource;
    private string m_sampleSizeSource;
    private string m_sampleWidthSource;
    private string m_hideForecastSource;
    private string m_isReversedSource;
    private string m_distanceSource;
    private string m_spacingSource;
  }
}
