/*
 * Sets up column header text whose ShowScaling default comes from a constructor flag rather than
 * from the attribute. It also has a string property marked as the variable source for ShowScaling.
 */
using System.Windows;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart;

[ManuscriptGenerator]
public class ColumnHeaderProperties : TextProperties
{
  private readonly bool m_defaultShowScaling;

  private bool m_showScaling;

  private string m_showScalingSource;

  /// <summary>
  /// The public constructor always uses a bold font, and subclasses may supply their own font.
  /// </summary>
  public ColumnHeaderProperties(bool defaultShowScaling) : this(new FontProperties(FontWeights.Bold), defaultShowScaling) {}

  protected ColumnHeaderProperties(FontProperties font, bool defaultShowScaling) : base(font)
  {
    m_defaultShowScaling = defaultShowScaling;
  }

  [ManuscriptProperty("Show scaling", Default = true)]
  public bool ShowScaling
  {
    get => m_showScaling;
    set => UpdateProperty(ref m_showScaling, value);
  }

  /// <summary>
  /// ShowScaling always reports a default, but GetDefaultValue returns the constructor flag, not
  /// the attribute's true. For example, new ColumnHeaderProperties(false) reports false.
  /// </summary>
  public override bool HasDefaultValue(string propertyName) => propertyName == nameof(ShowScaling) || base.HasDefaultValue(propertyName);

  public override object GetDefaultValue(string propertyName) =>
    propertyName switch {
      nameof(ShowScaling) => m_defaultShowScaling,
      _ => base.GetDefaultValue(propertyName)
    };

  [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowScaling) })]
  public string ShowScalingSource
  {
    get => m_showScalingSource;
    set => UpdateProperty(ref m_showScalingSource, value);
  }
}
