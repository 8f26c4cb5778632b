/*
 * Subtitle text settings that add orientation and vertical alignment to TextProperties, plus
 * pinning flags and Source strings for those two settings. The constructors keep a default
 * orientation and an optional default text. The overrides of HasDefaultValue and GetDefaultValue
 * report these as dynamic defaults and give TextMode a default of Custom. Other names fall through
 * to the base class, which covers TextAlignment with the centred value passed here.
 */
using System.Windows;
using System.Windows.Controls;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses
{
  [ManuscriptGenerator]
  public class SubtitleProperties : TextProperties
  {
    /// <summary>
    /// These are fixed at construction and only serve as dynamic defaults; the current values live
    /// in m_orientation and the inherited Text.
    /// </summary>
    private readonly Orientation m_defaultOrientation;
    private readonly string m_defaultText;

    private Orientation m_orientation;
    private VerticalAlignment m_verticalAlignment = VerticalAlignment.Center;
    private bool m_useCustomOrientation;
    private bool m_useCustomVerticalAlignment;

    /// <summary>
    /// For example, new SubtitleProperties(Orientation.Vertical) gives Vertical as the Orientation
    /// default and no default for Text.
    /// </summary>
    public SubtitleProperties(Orientation defaultOrientation, string defaultText = null)
      : this(defaultOrientation, new FontProperties(), defaultText)
    {
    }

    protected SubtitleProperties(Orientation defaultOrientation, FontProperties font, string defaultText = null)
      : base(font, TextAlignment.Center)
    {
      m_defaultOrientation = defaultOrientation;
      m_defaultText = defaultText;
    }

    [ManuscriptProperty("Orientation")]
    public Orientation Orientation
    {
      get { return m_orientation; }
      set { UpdateProperty(ref m_orientation, value); }
    }

    [ManuscriptProperty("Vertical alignment", Default = VerticalAlignment.Center)]
    public VerticalAlignment VerticalAlignment
    {
      get { return m_verticalAlignment; }
      set { UpdateProperty(ref m_verticalAlignment, value); }
    }

    /// <summary>
    /// Must stay in step with GetDefaultValue: every name answered true here needs a case there, or
    /// the base call throws ArgumentOutOfRangeException for it.
    /// </summary>
    public override bool HasDefaultValue(string propertyName)
    {
      switch (propertyName)
      {
        case nameof(TextMode):
        case nameof(Orientation):
          return true;
        case nameof(Text):
          // With a null default text the switch breaks out, and the base class answers false for
          // Text.
          if (m_defaultText != null) return true;
          break;
      }
      return base.HasDefaultValue(propertyName);
    }

    public override object GetDefaultValue(string propertyName)
    {
      switch (propertyName)
      {
        case nameof(TextMode):
          return TextMode.Custom;
        case nameof(Orientation):
          return m_defaultOrientation;
        case nameof(Text):
          // With no default text the call falls to the base, which throws for Text, so
          // HasDefaultValue must be checked first.
          if (m_defaultText != null) return m_defaultText;
          break;
      }
      return base.GetDefaultValue(propertyName);
    }

    [ManuscriptProperty("Use custom orientation", Default = false, IsPinning = true)]
    public bool UseCustomOrientation
    {
      get { return m_useCustomOrientation; }
      set { UpdateProperty(ref m_useCustomOrientation, value); }
    }

    [ManuscriptProperty("Use custom vertical alignment", Default = false, IsPinning = true)]
    public bool UseCustomVerticalAlignment
    {
      get { return m_useCustomVerticalAlignment; }
      set { UpdateProperty(ref m_useCustomVerticalAlignment, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Orientation) })]
    public string OrientationSource
    {
      get { return m_orientationSource; }
      set { UpdateProperty(ref m_orientationSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(VerticalAlignment) })]
    public string VerticalAlignmentSource
    {
      get { return m_verticalAlignmentSource; }
      set { UpdateProperty(ref m_verticalAlignmentSource, value); }
    }

    private string m_orientationSource;
    private string m_verticalAlignmentSource;
  }
}
