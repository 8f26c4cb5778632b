/*
 * Observable text settings shared by titles and subtitles: the stored text, its mode and
 * alignment, a font settings object, and presentation-only output strings. TextOutputWithSuffix
 * combines TextOutput and TextSuffixOutput, and OnPropertyChanged raises a change for that
 * computed value whenever either part changes. Dynamic defaults come through IPropertyDefault.
 * Here only TextAlignment can have one, taken from the constructor argument, and subclasses
 * override both default methods to add further names.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses
{
  [ManuscriptGenerator]
  public class TextProperties : PropertyChangedBase, IPropertyDefault
  {
    private readonly TextAlignment? m_textAlignmentDefault;
    private string m_textOutput;
    private string m_textSuffixOutput;
    private TextMode m_textMode;
    private string m_text;
    private bool m_useCustomTextAlignment;
    private TextAlignment m_textAlignment;

    /// <summary>
    /// Leaves Font null and TextAlignment without a dynamic default, because Font is get-only and
    /// only the protected constructor sets it.
    /// </summary>
    public TextProperties()
    {
    }

    public TextProperties(TextAlignment? textAlignmentDefault)
      : this(new FontProperties(), textAlignmentDefault)
    {
    }

    /// <summary>
    /// Font is read-only after construction, so this is the only place a subclass can supply its
    /// own font settings.
    /// </summary>
    protected TextProperties(FontProperties fontProperties, TextAlignment? textAlignmentDefault)
    {
      Font = fontProperties;
      m_textAlignmentDefault = textAlignmentDefault;
    }

    [PresentationProperty]
    public string TextOutput
    {
      get { return m_textOutput; }
      set { UpdateProperty(ref m_textOutput, value); }
    }

    [PresentationProperty]
    public string TextSuffixOutput
    {
      get { return m_textSuffixOutput; }
      set { UpdateProperty(ref m_textSuffixOutput, value); }
    }

    /// <summary>
    /// Example: TextOutput "GDP" with suffix "X" gives "GDPX". If TextOutput is empty, the suffix
    /// alone is returned minus any leading SpaceSeparator characters. If both are null, the
    /// interpolation yields an empty string.
    /// </summary>
    public string TextOutputWithSuffix => string.IsNullOrEmpty(TextOutput) && TextSuffixOutput != null
      ? TextSuffixOutput.TrimStart(StringUtilities.SpaceSeparator) : $"{TextOutput}{TextSuffixOutput}";

    /// <summary>
    /// An auto-property that bypasses UpdateProperty, so assigning it raises no change
    /// notification.
    /// </summary>
    [PresentationProperty]
    public IExpressionContext ExpressionContext { get; set; }

    [ManuscriptProperty("Use custom text alignment", Default = false, IsPinning = true)]
    public bool UseCustomTextAlignment
    {
      get { return m_useCustomTextAlignment; }
      set { UpdateProperty(ref m_useCustomTextAlignment, value); }
    }

    [ManuscriptProperty("Text mode", Default = TextMode.Default)]
    public TextMode TextMode
    {
      get { return m_textMode; }
      set { UpdateProperty(ref m_textMode, value); }
    }

    [ManuscriptProperty("Text")]
    public string Text
    {
      get { return m_text; }
      set { UpdateProperty(ref m_text, value); }
    }

    [ManuscriptNestedProperty][ActualProperty]
    public FontProperties Font { get; }

    [ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
    public TextAlignment TextAlignment
    {
      get { return m_textAlignment; }
      set { UpdateProperty(ref m_textAlignment, value); }
    }

    /// <summary>
    /// Answers true only for TextAlignment, and only when the constructor received a non-null
    /// default; every other name gives false.
    /// </summary>
    public virtual bool HasDefaultValue(string propertyName)
    {
      switch (propertyName)
      {
        case nameof(TextAlignment):
          return m_textAlignmentDefault != null;
      }
      return false;
    }

    /// <summary>
    /// Callers must only ask for names that HasDefaultValue accepts. Any other name, or
    /// TextAlignment without a default, throws ArgumentOutOfRangeException.
    /// </summary>
    public virtual object GetDefaultValue(string propertyName)
    {
      switch (propertyName)
      {
        case nameof(TextAlignment):
          if (m_textAlignmentDefault == null) throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, @"Property does not have a dynamic default.");
          return m_textAlignmentDefault.Value;
      }
      throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, @"Property does not have a dynamic default.");
    }

    /// <summary>
    /// The nested call re-enters this override with TextOutputWithSuffix, which matches neither
    /// name, so the recursion stops after one step.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      base.OnPropertyChanged(propertyName);
      if (propertyName == nameof(TextOutput) || propertyName == nameof(TextSuffixOutput))
      {
        OnPropertyChanged(nameof(TextOutputWithSuffix));
      }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TextMode) })]
    public string TextModeSource
    {
      get { return m_textModeSource; }
      set { UpdateProperty(ref m_textModeSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Text) })]
    public string TextSource
    {
      get { return m_textSource; }
      set { UpdateProperty(ref m_textSource, value); }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TextAlignment) })]
    public string TextAlignmentSource
    {
      get { return m_textAlignmentSource; }
      set { UpdateProperty(ref m_textAlignmentSource, value); }
    }

    private string m_textModeSource;
    private string m_textSource;
    private string m_textAlignmentSource;
  }
}
