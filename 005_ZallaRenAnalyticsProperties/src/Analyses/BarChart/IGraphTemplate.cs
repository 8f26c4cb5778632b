namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
  using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
  using ZallaRen.AnalyticsProperties.Services;
  using ZallaRen.AnalyticsProperties.Variables;
  using ZallaRen.Common.Enums;

  /// <remarks>
  /// Respect y axis bounds is no longer valid.
  /// </remarks>
  public partial class IGraphTemplate : IEqualityComparerExtension<IGraphTemplate>
  {
    /// <summary>
    /// Gets or sets bar width.
    /// </summary>
    public DoubleVariable BarWidth { get; set; }

    /// <summary>
    /// Gets or sets main title location.
    /// </summary>
    public AutomaticDockVariable MainTitleLocation { get; set; }

    /// <summary>
    /// Gets or sets MainTitleOffsetX.
    /// </summary>
    public DoubleVariable MainTitleOffsetX { get; set; }

    /// <summary>
    /// Gets or sets MainTitleOffsetY.
    /// </summary>
    public DoubleVariable MainTitleOffsetY { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether label exists.
    /// </summary>
    public AutomaticDockVariable SubtitleLocation { get; set; }

    /// <summary>
    /// Gets or sets label alignment.
    /// </summary>
    public SizeAlignmentVariable SubtitleAlignment { get; set; }

    /// <summary>
    /// Gets or sets subtitle properties.
    /// </summary>
    public SubtitleProperties SubtitleProperties { get; set; }

    /// <summary>
    /// Gets or sets sub title offset Y.
    /// </summary>
    public DoubleVariable SubtitleOffsetY { get; set; }

    /// <summary>
    /// Gets or sets legend locations.
    /// </summary>
    public AutomaticDockVariable LegendLocation { get; set; }

    /// <summary>
    /// Gets or sets Legend X offset.
    /// </summary>
    public DoubleVariable LegendXOffset { get; set; }

    /// <summary>
    /// Gets or sets Legend Y offset.
    /// </summary>
    public DoubleVariable LegendYOffset { get; set; }

    /// <summary>
    /// Gets or sets copyright labels locatio.
    /// </summary>
    public AutomaticDockVariable CopyrightLocation { get; set; }

    /// <summary>
    /// Gets or sets Legend position.
    /// </summary>
    public HorizontalAlignmentVariable CopyrightAlignment { get; set; }

    /// <summary>
    /// Gets or sets Copyright Label offset X.
    /// </summary>
    public DoubleVariable CopyrightOffsetX { get; set; }

    /// <summary>
    /// Gets or sets Copyright Label offset Y.
    /// </summary>
    public DoubleVariable CopyrightOffsetY { get; set; }

    /// <summary>
    /// Gets or sets localized frequency name location.
    /// </summary>
    public AutomaticDockVariable LocalizedFrequencyNameLocation { get; set; }

    /// <summary>
    /// Gets or sets frequency name.
    /// </summary>
    public HorizontalAlignmentVariable LocalizedFrequencyNameAlignment { get; set; }

    /// <summary>
    /// Gets or sets localized frequency name property.
    /// </summary>
    public LocalizedFrequencyNameProperties LocalizedFrequencyNameProperties { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this is multiplot.
    /// </summary>/// <remarks>
    /// JSON serializers always use this setter, even if there is a private field.
    /// </remarks>
    public bool IsMultiplot
    {
      // Same rule as the time chart template: only the main title, legend and subtitle locations
      // decide whether it is multiplot.
      get
      {
          // Reading this while any of the three locations is null throws, so it needs a fully
          // populated template.
          return this.MainTitleLocation.Value == AutomaticDock.MultiplotTop ||
              this.MainTitleLocation.Value == AutomaticDock.MultiplotBottom ||
              this.LegendLocation.Value == AutomaticDock.MultiplotTop ||
              this.LegendLocation.Value == AutomaticDock.MultiplotBottom ||
              this.SubtitleLocation.Value == AutomaticDock.MultiplotTop ||
              this.SubtitleLocation.Value == AutomaticDock.MultiplotBottom;
      }

      // The empty setter lets a saved IsMultiplot value be read back without error; the value
      // always comes from the getter instead.
      set
      {
          // Do nothing. This is determining from the other properties.
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to draw right axis.
    /// </summary>
    public BooleanVariable HasRightAxis { get; set; }

    /// <summary>
    /// Gets or sets magnitude name property.
    /// </summary>
    public MagnitudeNameProperties ShowMagnitudeRelativeNameProperties { get; set; }

    /// <summary>
    /// Gets or sets Ornament properties.
    /// </summary>
    public OrnamentProperties OrnamentProperty { get; set; }

    /// <summary>
    /// Gets or sets Graph area properties.
    /// </summary>
    public GraphAreaProperties GraphAreaProperty { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether current chart has axis title.
    /// </summary>
    public BooleanVariable HasSourceYAxis { get; set; }

    /// <summary>
    /// Gets or sets the font that should be used on this chart.
    /// </summary>
    public FontVariable Font { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether line should visualize log transform.
    /// </summary>
    public BooleanVariable VisualizeLogTransformation { get; set; }
  }
}
