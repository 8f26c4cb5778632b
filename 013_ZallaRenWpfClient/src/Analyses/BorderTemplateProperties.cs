/*
 * Holds the settings of a chart border: background, border color and width, rounded corners and a
 * margin, plus one string per setting naming a variable source for it. Every setter goes through
 * the PropertyChangedBase UpdateProperty helper. The margin lives in one Thickness. UniformMargin
 * and Margin2 keep each other consistent, and Margin is a read-only value derived from both.
 */
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses.ChartElements;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using JetBrains.Annotations;

namespace ZallaRen.WpfClient.Analyses
{
  [ManuscriptGenerator]
  public class BorderTemplateProperties : PropertyChangedBase
  {
    /// <summary>
    /// Starts true together with a margin of 1 on all four sides, so the two fields agree before
    /// any setter runs.
    /// </summary>
    private bool m_uniformMargin = true;

    private Thickness m_margin = new Thickness(1);

    private GradientColor m_background = GradientColor.Default;

    private Color m_borderColor;

    private double m_borderWidth = 1;

    private bool m_borderRounding = false;

    private Color m_backgroundColor = Colors.White;

    [ManuscriptNestedProperty(Default = "White", TreatAsValueType = true)]
    [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
    public GradientColor Background
    {
      get { return m_background; }
      set { base.UpdateProperty(ref m_background, value, "Background"); }
    }

    [ManuscriptProperty("Background color", Default = "White", ReadOnly = true)]
    [PublicAPI("ChartFormatControl.xaml")]
    public Color BackgroundColor
    {
      get { return m_backgroundColor; }
      set { base.UpdateProperty(ref m_backgroundColor, value, "BackgroundColor"); }
    }

    [ManuscriptProperty("Border color", Default = "#FF7F7F7F")]
    public Color BorderColor
    {
      get { return m_borderColor; }
      set { base.UpdateProperty(ref m_borderColor, value, "BorderColor"); }
    }

    [ManuscriptProperty("Uniform margin", Default = true)]
    public bool UniformMargin
    {
      get { return m_uniformMargin; }
      set
      {
        // The flag is stored first. When it is switched on, every side of Margin2 is set to its
        // Left value, e.g. (2,4,6,8) becomes (2,2,2,2). Switching it off leaves the margin as it
        // is.
        base.UpdateProperty(ref m_uniformMargin, value, "UniformMargin");

        if (value)
          Margin2 = new Thickness(Margin2.Left);
      }
    }

    [ManuscriptProperty("Margin", Default = 1d)]
    public double Margin
    {
      // Assignments are ignored. The getter returns the common side value when the margin is
      // uniform and 1 otherwise, e.g. 4 for a uniform margin of 4 and 1 for (2,4,6,8).
      set { }
      get
      {
        if (UniformMargin == false)
          return 1;

        return m_margin.Left;
      }
    }

    [ManuscriptProperty("Margin", Default = "1", DirectsOtherProperties = true)]
    public Thickness Margin2
    {
      get { return m_margin; }
      set
      {
        base.UpdateProperty(ref m_margin, value, "Margin2");

        // Any unequal neighbouring pair clears UniformMargin, e.g. (1,1,1,2) fails the Top/Bottom
        // test. A uniform value does not set the flag back to true. There is no loop: clearing the
        // flag doesn't touch Margin2, and the reset done by UniformMargin = true produces equal
        // sides that pass this test.
        if ((value.Left != value.Right) || (value.Right != value.Top) || (value.Top != value.Bottom))
          UniformMargin = false;
      }
    }

    [ManuscriptProperty("Border width", Default = 1d)]
    public double BorderWidth
    {
      get { return m_borderWidth; }
      set
      {
        base.UpdateProperty(ref m_borderWidth, value, "BorderWidth");
      }
    }

    [ManuscriptProperty("Rounded corners", Default = false)]
    public bool BorderRounding
    {
      get { return m_borderRounding; }
      set { base.UpdateProperty(ref m_borderRounding, value, "BorderRounding"); }
    }

    private string m_backgroundSource;

    /// <summary>
    /// Each Source string in this class lists exactly one property name in VariableTargets, and the
    /// string itself is only stored here.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Background" })]
    public string BackgroundSource
    {
      get { return m_backgroundSource; }
      set { UpdateProperty(ref m_backgroundSource, value); }
    }

    private string m_borderColorSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderColor" })]
    public string BorderColorSource
    {
      get { return m_borderColorSource; }
      set { UpdateProperty(ref m_borderColorSource, value); }
    }

    private string m_uniformMarginSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UniformMargin" })]
    public string UniformMarginSource
    {
      get { return m_uniformMarginSource; }
      set { UpdateProperty(ref m_uniformMarginSource, value); }
    }

    private string m_marginSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Margin" })]
    public string MarginSource
    {
      get { return m_marginSource; }
      set { UpdateProperty(ref m_marginSource, value); }
    }

    private string m_margin2Source;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Margin2" })]
    public string Margin2Source
    {
      get { return m_margin2Source; }
      set { UpdateProperty(ref m_margin2Source, value); }
    }

    private string m_borderWidthSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderWidth" })]
    public string BorderWidthSource
    {
      get { return m_borderWidthSource; }
      set { UpdateProperty(ref m_borderWidthSource, value); }
    }

    private string m_borderRoundingSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderRounding" })]
    public string BorderRoundingSource
    {
      get { return m_borderRoundingSource; }
      set { UpdateProperty(ref m_borderRoundingSource, value); }
    }
  }
}
