namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
  using ZallaRen.AnalyticsProperties.Services;
  using ZallaRen.AnalyticsProperties.Variables;
  using ZallaRen.Common.Enums;

  /// <summary>
  /// Save information about the graph.
  /// </summary>
  public partial class IGraphTemplate : IEqualityComparerExtension<IGraphTemplate>
  {
    /// <summary>
    /// Gets or sets main title.
    /// </summary>
    public AutomaticDockVariable MainTitleLocation { get; set; }

    /// <summary>
    /// Gets or sets alignment.
    /// </summary>
    public HorizontalAlignmentVariable MainTitleAlignment { get; set; }

    /// <summary>
    /// Gets or sets MainTitleProperties.
    /// </summary>
    public MainTitleProperties MainTitleProperties { get; set; }

    /// <summary>
    /// Gets or sets MainTitleOffsetY.
    /// </summary>
    public DoubleVariable MainTitleOffsetY { get; set; }

    /// <summary>
    /// Gets or sets label location.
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
    /// Gets or sets legend properties.
    /// </summary>
    public LegendProperties LegendProperties { get; set; }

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
    /// Gets or sets copyright Properties.
    /// </summary>
    public CopyrightProperties CopyrightProperties { get; set; }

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
    /// Gets or sets the frequency name property.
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
    /// Gets or sets offset x.
    /// </summary>
    public DoubleVariable LocalizedFrequencyNameOffsetX { get; set; }

    /// <summary>
    /// Gets or sets offset y.
    /// </summary>
    public DoubleVariable LocalizedFrequencyNameOffsetY { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this is multiplot.
    /// </summary>/// <remarks>
    /// JSON serializers always use this setter, even if there is a private field.
    /// </remarks>
    public bool IsMultiplot
    {
      get
      {
          // Throws if MainTitleLocation, LegendLocation or SubtitleLocation is null, so these must
          // be set before IsMultiplot is read, including while it is being serialized.
          return this.MainTitleLocation.Value == AutomaticDock.MultiplotTop ||
             this.MainTitleLocation.Value == AutomaticDock.MultiplotBottom ||
             this.LegendLocation.Value == AutomaticDock.MultiplotTop ||
             this.LegendLocation.Value == AutomaticDock.MultiplotBottom ||
             this.SubtitleLocation.Value == AutomaticDock.MultiplotTop ||
             this.SubtitleLocation.Value == AutomaticDock.MultiplotBottom;
      }

      // The setter exists only so deserialization can assign the saved value without failing; the
      // value is thrown away and recomputed from the dock locations.
      set
      {
          // Do nothing. This is determining from the other properties.
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to draw top axis.
    /// </summary>
    public BooleanVariable HasTopAxis { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to draw right axis.
    /// </summary>
    public BooleanVariable HasRightAxis { get; set; }

    /// <summary>
    /// Gets or sets Show magnitude properties.
    /// </summary>
    public MagnitudeNameProperties ShowMagnitudeRelativeNameProperties { get; set; }

    /// <summary>
    /// Gets or sets Graph area properties.
    /// </summary>
    public GraphAreaProperties GraphAreaProperty { get; set; }

    /// <summary>
    /// Gets or sets Ornament properties.
    /// </summary>
    public OrnamentProperties OrnamentProperty { get; set; }

    /// <summary>
    /// Gets or sets the font that should be used on this chart.
    /// </summary>
    public FontVariable Font { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether line should visualize log transform.
    /// </summary>
    public BooleanVariable VisualizeLogTransformation { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to respect y-axis bounds. This is true if you are making a Contribution or Index transformation.
    /// </summary>
    public TriStateBooleanVariable RespectYAxisBounds { get; set; }
  }
}
