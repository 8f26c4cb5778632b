namespace ZallaRen.Analytics.Analyses.TimeChart
{
  using System.Windows;
  using System.Windows.Media;

  using ZallaRen.Analytics.Document;
  using ZallaRen.Analytics.DynamicText;
  using ZallaRen.Utilities;

  /// <summary>
  /// Definition of the axis value label of a time chart.
  /// </summary>
  public class AxisValueLabelPropertiesBase
    : PropertyChangedBase
  {
    /// <summary>
    /// The start colour here is the same opaque F5F5F5 grey as BackgroundColor and its "#FFF5F5F5"
    /// default. Background's StartColor is mirrored to BackgroundColor, so changing one initializer
    /// without the other gives a new label two different starting backgrounds.
    /// </summary>
    private GradientColor m_background = new GradientColor(Color.FromArgb(0xFF, (byte)245, (byte)245, (byte)245));
    /// <summary>
    /// This field is read-only in the manuscript. It is kept as the mirror of Background's
    /// StartColor, and the ApplyLegacy transfer copies it back into the gradient. Its initial value
    /// must match the gradient start colour above.
    /// </summary>
    private Color m_backgroundColor = Color.FromArgb(0xFF, (byte)245, (byte)245, (byte)245);
    private Color m_textColor = Colors.Black;
    /// <summary>
    /// This is left null and its attribute gives no default. Code that reads FontFamily has to
    /// handle the case where no family was chosen.
    /// </summary>
    private FontFamily m_fontFamily;
    private double m_fontSize = 12d;
    private FontStyle m_fontStyle = FontStyles.Normal;
    private FontWeight m_fontWeight = FontWeights.Normal;
    /// <summary>
    /// In WPF, FontStretches.Medium and FontStretches.Normal are the same stretch value (5). This
    /// default therefore renders the same as the Normal used for chart labels.
    /// </summary>
    private FontStretch m_fontStretch = FontStretches.Medium;
    /// <summary>
    /// There is no initializer, so this starts at the first TextAlignment member, Left. That
    /// matches the attribute's Default of TextAlignment.Left.
    /// </summary>
    private TextAlignment m_alignment;
    private Color m_borderColor = Colors.DarkGray;
    private double m_borderWidth = 1d;
    /// <summary>
    /// Axis labels start with rounded corners. Chart value labels start square (BorderRounding
    /// false).
    /// </summary>
    private bool m_borderRounding = true;
    private double m_margin = 2d;
    private string m_text;
    private ChartTitleMode m_textMode;
    /// <summary>
    /// Stretch makes the text block fill the panel it is placed in. This initializer matches the
    /// attribute default, so a new instance and a loaded default agree.
    /// </summary>
    private HorizontalAlignment m_horizontalAlignment = HorizontalAlignment.Stretch;
    private VerticalAlignment m_verticalAlignment = VerticalAlignment.Stretch;
    /// <summary>
    /// This holds the text produced by evaluating the runtime expression. It is a presentation
    /// property, not a manuscript property, so it is derived state rather than a stored setting.
    /// </summary>
    private string m_textResult;
    /// <summary>
    /// Like TextResult, this carries only a presentation attribute. The context lives at run time
    /// and is not written with the manuscript settings.
    /// </summary>
    private IExpressionContext m_expressionContext;
    /// <summary>
    /// There is no initializer, so this starts at the enum's zero member. The attribute declares
    /// AxisValueLabelState.Default as the stored default.
    /// </summary>
    private AxisValueLabelState m_state;

    /// <summary>
    /// Gets or sets the result of the runtime expression
    /// used to calculate the text of the axis value label.
    /// </summary>
    [PresentationProperty]
    public string TextResult { get => this.m_textResult; set => this.UpdateProperty(ref this.m_textResult, value, "TextResult"); }

    /// <summary>
    /// Gets or sets the runtime expression context.
    /// </summary>
    [PresentationProperty]
    public IExpressionContext ExpressionContext { get => this.m_expressionContext; set => this.UpdateProperty(ref this.m_expressionContext, value, "ExpressionContext"); }

    /// <summary>
    /// Gets or sets the state of the axis value label.
    /// </summary>
    [ManuscriptProperty("Axis value label state", Default = AxisValueLabelState.Default)]
    public AxisValueLabelState State { get => this.m_state; set => this.UpdateProperty(ref this.m_state, value, "State"); }

    /// <summary>
    /// Gets or sets the gradient background color of the axis value label.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true)]
    [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
    public GradientColor Background { get => this.m_background; set => this.UpdateProperty(ref this.m_background, value, "Background"); }

    /// <summary>
    /// Gets or sets the background color of the value label.
    /// </summary>
    [ManuscriptProperty("Axis label background color", Default = "#FFF5F5F5", ReadOnly = true)]
    public Color BackgroundColor { get => this.m_backgroundColor; set => this.UpdateProperty(ref this.m_backgroundColor, value, "BackgroundColor"); }

    /// <summary>
    /// Gets or sets the text color of the value label.
    /// </summary>
    [ManuscriptProperty("Axis label text color", Default = "Black")]
    public Color TextColor { get => this.m_textColor; set => this.UpdateProperty(ref this.m_textColor, value, "TextColor"); }

    /// <summary>
    /// Gets or sets the font family of the value label.
    /// </summary>
    [ManuscriptProperty("Observation label font family")]
    public FontFamily FontFamily { get => this.m_fontFamily; set => this.UpdateProperty(ref this.m_fontFamily, value, "FontFamily"); }

    /// <summary>
    /// Gets or sets the size of the font.
    /// </summary>
    [ManuscriptProperty("Axis label font size", Default = "12")]
    public double FontSize { get => this.m_fontSize; set => this.UpdateProperty(ref this.m_fontSize, value, "FontSize"); }

    /// <summary>
    /// Gets or sets the style of thefont.
    /// </summary>
    [ManuscriptProperty("Axis label font style")]
    public FontStyle FontStyle { get => this.m_fontStyle; set => this.UpdateProperty(ref this.m_fontStyle, value, "FontStyle"); }

    /// <summary>
    /// Gets or sets the weight of the font.
    /// </summary>
    [ManuscriptProperty("Axis label font weight")]
    public FontWeight FontWeight { get => this.m_fontWeight; set => this.UpdateProperty(ref this.m_fontWeight, value, "FontWeight"); }

    /// <summary>
    /// Gets or sets the stretch of the font.
    /// </summary>
    [ManuscriptProperty("Axis label font strech")]
    public FontStretch FontStretch { get => this.m_fontStretch; set => this.UpdateProperty(ref this.m_fontStretch, value, "FontStretch"); }

    /// <summary>
    /// Gets or sets the text alignment of the value label.
    /// </summary>
    [ManuscriptProperty("Axis label text alignment", Default = TextAlignment.Left)]
    public TextAlignment Alignment { get => this.m_alignment; set => this.UpdateProperty(ref this.m_alignment, value, "Alignment"); }

    /// <summary>
    /// Gets or sets the border color of the value label.
    /// </summary>
    [ManuscriptProperty("Axis label border color", Default = "LightBlue")]
    public Color BorderColor { get => this.m_borderColor; set => this.UpdateProperty(ref this.m_borderColor, value, "BorderColor"); }

    /// <summary>
    /// Gets or sets the border width of the value label.
    /// </summary>
    [ManuscriptProperty("Axis label border width", Default = 1d)]
    public double BorderWidth { get => this.m_borderWidth; set => this.UpdateProperty(ref this.m_borderWidth, value, "BorderWidth"); }

    /// <summary>
    /// Gets or sets whether the value label is rounded.
    /// </summary>
    [ManuscriptProperty("Rounded corners on axis label border", Default = true)]
    public bool BorderRounding { get => this.m_borderRounding; set => this.UpdateProperty(ref this.m_borderRounding, value, "BorderRounding"); }

    /// <summary>
    /// Gets or sets the margins surrounding the value text. The margins are between the
    /// border and the text.
    /// </summary>
    [ManuscriptProperty("Axis label margin", Default = 2d)]
    public double Margin { get => this.m_margin; set => this.UpdateProperty(ref this.m_margin, value, "Margin"); }

    /// <summary>
    /// Gets or sets the text of the value label. If the text
    /// mode is automatic, this gives the prefix of the built
    /// label.
    /// </summary>
    [ManuscriptProperty("Axis label text", Default = "")]
    public string Text { get => this.m_text; set => this.UpdateProperty(ref this.m_text, value, "Text"); }

    /// <summary>
    /// Gets or sets a value defining how the value text
    /// is selected: manually inserted or automatically
    /// generated.
    /// </summary>
    [ManuscriptProperty("Axis label text mode", Default = ChartTitleMode.Automatic)]
    public ChartTitleMode TextMode { get => this.m_textMode; set => this.UpdateProperty(ref this.m_textMode, value, "TextMode"); }

    /// <summary>
    /// Defines the horizontal fit definition between the
    /// text block and the panel where the block is placed.
    /// </summary>
    [ManuscriptProperty("Axis value label horizontal fit", Default = HorizontalAlignment.Stretch)]
    public HorizontalAlignment HorizontalAlignment { get => this.m_horizontalAlignment; set => this.UpdateProperty(ref this.m_horizontalAlignment, value, "HorizontalAlignment"); }

    /// <summary>
    /// Defines the vertical fit definition between the
    /// text block and the panel where the block is placed.
    /// </summary>
    [ManuscriptProperty("Axis value label vertical fit", Default = VerticalAlignment.Stretch)]
    public VerticalAlignment VerticalAlignment { get => this.m_verticalAlignment; set => this.UpdateProperty(ref this.m_verticalAlignment, value, "VerticalAlignment"); }
  }
}
