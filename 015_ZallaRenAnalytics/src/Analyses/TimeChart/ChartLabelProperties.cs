namespace ZallaRen.Analytics.Analyses.TimeChart
{
  using System.Collections.ObjectModel;
  using System.Windows;
  using System.Windows.Media;

  using ZallaRen.Analytics.Document;
  using ZallaRen.Utilities;

  /// <summary>
  /// Defines the appearence of the value labels in a time chart.
  /// </summary>
  public class ChartLabelProperties
    : PropertyChangedBase
  {
    /// <summary>
    /// The alpha of 0x40 is 64 of 255, which is about 25% opacity. The label lets the chart show
    /// through its light grey (C0C0C0) fill. This value matches the "#40C0C0C0" default.
    /// </summary>
    private Color m_backgroundColor = Color.FromArgb(0x40, 192, 192, 192);
    /// <summary>
    /// This must use the same semi-transparent grey as BackgroundColor. StartColor is mirrored to
    /// BackgroundColor and transferred back through ApplyLegacy, so a mismatch makes a new instance
    /// inconsistent.
    /// </summary>
    private GradientColor m_background = new GradientColor(Color.FromArgb(0x40, 192, 192, 192));
    private Color m_textColor = Colors.Black;
    /// <summary>
    /// This is null until a family is set, and the attribute declares no default. Consumers must
    /// handle a missing family.
    /// </summary>
    private FontFamily m_fontFamily;
    private double m_fontSize = 12d;
    private FontStyle m_fontStyle = FontStyles.Normal;
    private FontWeight m_fontWeight = FontWeights.Normal;
    private FontStretch m_fontStretch = FontStretches.Normal;
    private Color m_borderColor = Colors.Gray;
    private double m_borderWidth = 1d;
    /// <summary>
    /// There is no initializer, so this starts false, matching Default = false. Value labels start
    /// with square corners, while axis labels start rounded.
    /// </summary>
    private bool m_borderRounding;
    private double m_margin = 2d;
    /// <summary>
    /// A negative value in display units, matching the -25 default. The offset is not in axis
    /// values, so it does not scale with the axis range.
    /// </summary>
    private double m_verticalOffset = -25d;
    /// <summary>
    /// This starts at zero, matching Default = 0. With no horizontal shift, only the anchor decides
    /// where the label sits relative to the observation's x-coordinate.
    /// </summary>
    private double m_horizontalOffset;
    private bool m_showLabels = true;
    /// <summary>
    /// This value decides which part of the label lines up with the observation's x-coordinate. 0.5
    /// is the middle, matching the attribute default.
    /// </summary>
    private double m_horizontalRelativeAnchor = 0.5;
    /// <summary>
    /// This value decides which part of the label lines up with the observation's y-coordinate. 0.5
    /// is the middle, matching the attribute default.
    /// </summary>
    private double m_verticalRelativeAnchor = 0.5;
    /// <summary>
    /// There is no initializer, so this starts at the enum's zero member. The attribute declares
    /// GraphStyleSource.Automatic as its stored default.
    /// </summary>
    private GraphStyleSource m_styleSource;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChartLabelProperties" /> class.
    /// </summary>
    public ChartLabelProperties()
    {
      // The property is get-only and assigned only here, so the collection instance is never
      // replaced. Handlers attached to its change notifications stay valid for the object's
      // lifetime, and entries are added or removed rather than swapped as a whole.
      this.Labels = new ObservableCollection<ValueLabelProperties>();
    }

    /// <summary>
    /// Gets the collection of labels.
    /// </summary>
    [ManuscriptChannelsProperty]
    public ObservableCollection<ValueLabelProperties> Labels { get; }

    /// <summary>
    /// Gets or sets the gradient background color of the series value label.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true)]
    [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
    public GradientColor Background { get => this.m_background; set => this.UpdateProperty(ref this.m_background, value, "Background"); }

    /// <summary>
    /// Gets or sets the background color of the value label.
    /// </summary>
    [ManuscriptProperty("Chart label background color", Default = "#40C0C0C0", ReadOnly = true)]
    public Color BackgroundColor { get => this.m_backgroundColor; set => this.UpdateProperty(ref this.m_backgroundColor, value, "BackgroundColor"); }

    /// <summary>
    /// Gets or sets the text color of the value label.
    /// </summary>
    [ManuscriptProperty("Chart label text color", Default = "Black")]
    public Color TextColor { get => this.m_textColor; set => this.UpdateProperty(ref this.m_textColor, value, "TextColor"); }

    /// <summary>
    /// Gets or sets the font family of the value label.
    /// </summary>
    [ManuscriptProperty("Chart label font family")]
    public FontFamily FontFamily { get => this.m_fontFamily; set => this.UpdateProperty(ref this.m_fontFamily, value, "FontFamily"); }

    /// <summary>
    /// Gets or sets the size of the font.
    /// </summary>
    [ManuscriptProperty("Chart label font size", Default = "12")]
    public double FontSize { get => this.m_fontSize; set => this.UpdateProperty(ref this.m_fontSize, value, "FontSize"); }

    /// <summary>
    /// Gets or sets the style of thefont.
    /// </summary>
    [ManuscriptProperty("Chart label font style", Default = "Normal")]
    public FontStyle FontStyle { get => this.m_fontStyle; set => this.UpdateProperty(ref this.m_fontStyle, value, "FontStyle"); }

    /// <summary>
    /// Gets or sets the weight of the font.
    /// </summary>
    [ManuscriptProperty("Chart label font weight", Default = "Normal")]
    public FontWeight FontWeight { get => this.m_fontWeight; set => this.UpdateProperty(ref this.m_fontWeight, value, "FontWeight"); }

    /// <summary>
    /// Gets or sets the stretch of the font.
    /// </summary>
    [ManuscriptProperty("Chart label font stretch", Default = "Normal")]
    public FontStretch FontStretch { get => this.m_fontStretch; set => this.UpdateProperty(ref this.m_fontStretch, value, "FontStretch"); }

    /// <summary>
    /// Gets or sets the border color of the value label.
    /// </summary>
    [ManuscriptProperty("Chart label border color", Default = "Gray")]
    public Color BorderColor { get => this.m_borderColor; set => this.UpdateProperty(ref this.m_borderColor, value, "BorderColor"); }

    /// <summary>
    /// Gets or sets the border width of the value label.
    /// </summary>
    [ManuscriptProperty("Chart label border width", Default = 1d)]
    public double BorderWidth { get => this.m_borderWidth; set => this.UpdateProperty(ref this.m_borderWidth, value, "BorderWidth"); }

    /// <summary>
    /// Gets or sets whether the value label is rounded.
    /// </summary>
    [ManuscriptProperty("Rounded corners on chart label border", Default = false)]
    public bool BorderRounding { get => this.m_borderRounding; set => this.UpdateProperty(ref this.m_borderRounding, value, "BorderRounding"); }

    /// <summary>
    /// Gets or sets the margins surrounding the value text. The margins are between the
    /// border and the text.
    /// </summary>
    [ManuscriptProperty("Chart label margin", Default = 2d)]
    public double Margin { get => this.m_margin; set => this.UpdateProperty(ref this.m_margin, value, "Margin"); }

    /// <summary>
    /// Gets or sets the vertical offset distance between the observation and the value label.
    /// </summary>
    /// <remarks>
    /// The offset is in display units and may not correspond to axis values.
    /// </remarks>
    [ManuscriptProperty("Chart label vertical offset", Default = -25)]
    public double VerticalOffset { get => this.m_verticalOffset; set => this.UpdateProperty(ref this.m_verticalOffset, value, "VerticalOffset"); }

    /// <summary>
    /// Gets or sets the horizontal offset distance between the observation and the value label.
    /// </summary>
    /// <remarks>
    /// The offset is in display units and may not correspond to axis values.
    /// </remarks>
    [ManuscriptProperty("Chart label horizontal offset", Default = 0)]
    public double HorizontalOffset { get => this.m_horizontalOffset; set => this.UpdateProperty(ref this.m_horizontalOffset, value, "HorizontalOffset"); }

    /// <summary>
    /// Gets or sets a horizontal anchor value that determines which part of the label
    /// aligns with the x-coordinate derived from the observation.
    /// </summary>
    [ManuscriptProperty("Legend label horizontal anchor", Default = 0.5)]
    public double HorizontalRelativeAnchor
    {
      // The getter and setter are split over lines, unlike the other properties. The behaviour is
      // the same, including the "HorizontalRelativeAnchor" change notification name.
      get => this.m_horizontalRelativeAnchor;
      set => this.UpdateProperty(ref this.m_horizontalRelativeAnchor, value, "HorizontalRelativeAnchor");
    }

    /// <summary>
    /// Gets or sets a vertical anchor value that determines which part of the label
    /// aligns with the y-coordinate derived from the observation.
    /// </summary>
    [ManuscriptProperty("Legend label vertical anchor", Default = 0.5)]
    public double VerticalRelativeAnchor
    {
      // The change notification raised below is named "VerticalRelativeAnchor". A rename must keep
      // this string equal to the property name so bound listeners still redraw.
      get => this.m_verticalRelativeAnchor;
      set => this.UpdateProperty(ref this.m_verticalRelativeAnchor, value, "VerticalRelativeAnchor");
    }

    /// <summary>
    /// Gets or sets the style source for the given label.
    /// </summary>
    [ManuscriptProperty("Chart label style source", Default = GraphStyleSource.Automatic)]
    public GraphStyleSource StyleSource { get => this.m_styleSource; set => this.UpdateProperty(ref this.m_styleSource, value, "StyleSource"); }

    /// <summary>
    /// Gets or sets a value indicating whether to display labels.
    /// </summary>
    [ManuscriptProperty("Show labels", Default = true)]
    public bool ShowLabels { get => this.m_showLabels; set => this.UpdateProperty(ref this.m_showLabels, value, "ShowLabels"); }
  }
}
