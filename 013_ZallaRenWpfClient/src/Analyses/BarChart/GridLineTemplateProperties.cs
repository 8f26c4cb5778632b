/*
 * Holds a grid line's color, width and dash style, each paired with a string Source property whose
 * VariableTargets names it. All setters go through UpdateProperty from the base class, and
 * GridLineProperties builds on this type by adding its two flags.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

#pragma warning disable 1591

namespace ZallaRen.WpfClient.Analyses.BarChart
{
  [ManuscriptGenerator]
  public class GridLineTemplateProperties : PropertyChangedBase
  {
    public GridLineTemplateProperties()
    {
    }

    [ManuscriptProperty("Grid line color", Default = "White")]
    public System.Windows.Media.Color LineColor
    {
      get => m_lineColor;
      set => UpdateProperty(ref m_lineColor, value);
    }

    [ManuscriptProperty("Grid line width", Default = 1)]
    public double LineWidth
    {
      get => m_lineWidth;
      set => UpdateProperty(ref m_lineWidth, value);
    }

    /// <summary>
    /// Unlike color and width, the dash style has no Default in its attribute; its field starts at
    /// enum value 0.
    /// </summary>
    [ManuscriptProperty("Grid line dash style")]
    public LineDashStyle LineDashStyle
    {
      get => m_lineDashStyle;
      set => UpdateProperty(ref m_lineDashStyle, value);
    }

    /// <summary>
    /// Target names are string literals, so renaming LineColor, LineWidth or LineDashStyle means
    /// editing these strings as well.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineColor" })]
    public string LineColorSource
    {
      get => m_lineColorSource;
      set => UpdateProperty(ref m_lineColorSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineWidth" })]
    public string LineWidthSource
    {
      get => m_lineWidthSource;
      set => UpdateProperty(ref m_lineWidthSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineDashStyle" })]
    public string LineDashStyleSource
    {
      get => m_lineDashStyleSource;
      set => UpdateProperty(ref m_lineDashStyleSource, value);
    }

    private LineDashStyle m_lineDashStyle;
    private double m_lineWidth;
    private System.Windows.Media.Color m_lineColor;
    private string m_lineColorSource;
    private string m_lineWidthSource;
    private string m_lineDashStyleSource;
  }
}
