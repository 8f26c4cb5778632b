using System.Windows.Media;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses
{
  [ManuscriptGenerator]
  public abstract class ChartPropertiesBase : VariableProperties
  {
    private bool m_useCustomLocaleName = false;
    private bool m_useCustomThousandSeparator = false;
    private bool m_useThousandSeparator;
    private LocalizedFrequencyNameProperties m_frequencyName;
    private MagnitudeNameProperties m_magnitudeName;
    private BorderProperties m_border;
    private bool m_useCustomDefaultFontFamily = false;
    /// <summary>
    /// This field is left null even though the attribute on DefaultFontFamily declares a default
    /// name, so it holds no font until one is set.
    /// </summary>
    private FontFamily m_defaultFontFamily;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChartPropertiesBase" /> class.
    /// </summary>
    protected ChartPropertiesBase()
    {
    }

    /// <summary>
    /// Pinning flag beside DefaultFontFamily, false both by field initializer and by attribute
    /// default.
    /// </summary>
    [ManuscriptProperty("Use custom default font family", IsPinning = true, Default = false)]
    public bool UseCustomDefaultFontFamily
    {
      get { return m_useCustomDefaultFontFamily; }
      set { UpdateProperty(ref m_useCustomDefaultFontFamily, value); }
    }

    [ManuscriptProperty("Chart font", Default = "Arial")]
    [ManuscriptVariable(Field = "Family")]
    public FontFamily DefaultFontFamily
    {
      get { return m_defaultFontFamily; }
      set { UpdateProperty(ref m_defaultFontFamily, value); }
    }

    [ManuscriptProperty("Use custom locale name", IsPinning = true, Default = false)]
    public bool UseCustomLocaleName
    {
      get { return m_useCustomLocaleName; }
      set { UpdateProperty(ref m_useCustomLocaleName, value); }
    }

    /// <summary>
    /// Initialized to empty rather than null, and the getter keeps it that way after a null
    /// assignment.
    /// </summary>
    private string m_localeName = string.Empty;

    [ManuscriptProperty("Chart formatting locale name", Default = "")]
    public string LocaleName
    {
      get
      {
        // A null stored through the setter is replaced by an empty string on the next read. The
        // empty string is written straight to the field, so UpdateProperty is not called for this
        // change. Callers therefore never get null back: setting null and then reading yields "".
        if (string.IsNullOrEmpty(m_localeName))
        {
          m_localeName = string.Empty;
        }

        return m_localeName;
      }

      set
      {
        UpdateProperty(ref m_localeName, value);
      }
    }

    /// <summary>
    /// Backed by m_useCustomThousandSeparator and pinned beside UseThousandSeparator, which starts
    /// false both by field default and by attribute.
    /// </summary>
    [ManuscriptProperty("Use custom use thousand separator", IsPinning = true, Default = false)]
    public bool UseCustomUseThousandSeparator
    {
      get { return m_useCustomThousandSeparator; }
      set { UpdateProperty(ref m_useCustomThousandSeparator, value); }
    }

    [ManuscriptProperty("Use thousand separator", Default = false)]
    public bool UseThousandSeparator
    {
      get { return m_useThousandSeparator; }
      set { UpdateProperty(ref m_useThousandSeparator, value); }
    }

    [ManuscriptNestedProperty]
    public LocalizedFrequencyNameProperties FrequencyName
    {
      get { return m_frequencyName; }
      set { UpdateProperty(ref m_frequencyName, value); }
    }

    [ManuscriptNestedProperty]
    public MagnitudeNameProperties MagnitudeName
    {
      get { return m_magnitudeName; }
      set { UpdateProperty(ref m_magnitudeName, value); }
    }

    [ManuscriptNestedProperty]
    public BorderProperties Border
    {
      get { return m_border; }
      set { UpdateProperty(ref m_border, value); }
    }

    private MainTitleProperties m_mainTitle;

    [ManuscriptNestedProperty]
    public MainTitleProperties MainTitle
    {
      get { return m_mainTitle; }
      set { UpdateProperty(ref m_mainTitle, value); }
    }

    /// <summary>
    /// Each of the four subtitle positions has its own field of the same SubtitleProperties type,
    /// so each position is assigned separately.
    /// </summary>
    private SubtitleProperties m_subtitleTop;

    [ManuscriptNestedProperty]
    public SubtitleProperties SubtitleTop
    {
      get { return m_subtitleTop; }
      set { UpdateProperty(ref m_subtitleTop, value); }
    }

    private SubtitleProperties m_subtitleLeft;

    [ManuscriptNestedProperty]
    public SubtitleProperties SubtitleLeft
    {
      get { return m_subtitleLeft; }
      set { UpdateProperty(ref m_subtitleLeft, value); }
    }

    private SubtitleProperties m_subtitleRight;

    [ManuscriptNestedProperty]
    public SubtitleProperties SubtitleRight
    {
      get { return m_subtitleRight; }
      set { UpdateProperty(ref m_subtitleRight, value); }
    }

    private SubtitleProperties m_subtitleBottom;

    [ManuscriptNestedProperty]
    public SubtitleProperties SubtitleBottom
    {
      get { return m_subtitleBottom; }
      set { UpdateProperty(ref m_subtitleBottom, value); }
    }

    private CopyrightProperties m_copyright;

    [ManuscriptNestedProperty]
    public CopyrightProperties Copyright
    {
      get { return this.m_copyright; }
      set { UpdateProperty(ref m_copyright, value); }
    }

    private LegendProperties m_legend;

    [ManuscriptNestedProperty]
    public LegendProperties Legend
    {
      get { return m_legend; }
      set { UpdateProperty(ref m_legend, value); }
    }

    private string m_defaultFontFamilySource;

    /// <summary>
    /// The three Source strings each name one target in VariableTargets: the font family, the
    /// locale name and the thousand-separator flag.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "DefaultFontFamily" })]
    public string DefaultFontFamilySource
    {
      get { return m_defaultFontFamilySource; }
      set { UpdateProperty(ref m_defaultFontFamilySource, value); }
    }

    private string m_localeNameSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LocaleName" })]
    public string LocaleNameSource
    {
      get { return m_localeNameSource; }
      set { UpdateProperty(ref m_localeNameSource, value); }
    }

    private string m_useThousandSeparatorSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "UseThousandSeparator" })]
    public string UseThousandSeparatorSource
    {
      get { return m_useThousandSeparatorSource; }
      set { UpdateProperty(ref m_useThousandSeparatorSource, value); }
    }
  }
}
