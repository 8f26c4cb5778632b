namespace ZallaRen.AnalyticsProperties.Analyses.PieChart
{
  using ZallaRen.AnalyticsProperties.Services;
  using ZallaRen.AnalyticsProperties.Variables;
  using ZallaRen.Common.Enums;
  using ZallaRen.Common;

  /// <summary>
  /// Save information about the pie chart.
  /// </summary>
    public class ISliceTemplate : IEqualityComparerExtension<ISliceTemplate>
    {
        /// <summary>
        /// Gets a builder for creating graph templates.
        /// </summary>
        public static SliceTemplateBuilder Builder => new SliceTemplateBuilder();

        /// <summary>
        /// Gets or sets the font that should be used on this chart.
        /// </summary>
        public FontVariable Font { get; set; }

        /// <summary>
        /// Gets or sets gets or sets size of Font.
        /// </summary>
        public SizeVariable FontSize { get; set; }

        /// <summary>
        /// Gets or sets PictureMargin.
        /// </summary>
        public MarginVariable PictureMargin { get; set; }

        /// <summary>
        /// Gets or sets LargestPieSize.
        /// </summary>
        public SizeVariable LargestPieSize { get; set; }

        /// <summary>
        /// Gets or sets LegendLocation.
        /// </summary>
        public AutomaticDockVariable LegendLocation { get; set; }

        /// <summary>
        /// Gets or sets LegendPictureMode.
        /// </summary>
        public ScaleModeVariable LegendPictureScaleMode { get; set; }

        /// <summary>
        /// Gets or sets LegendPictureScalar.
        /// </summary>
        public DoubleVariable LegendPictureScalar { get; set; }

        /// <summary>
        /// Gets or sets TitleMode.
        /// </summary>
        public AutomaticDockVariable TitleLocation { get; set; }

        /// <summary>
        /// Gets or sets Title.
        /// </summary>
        public StringValueVariable Title { get; set; }

        /// <summary>
        /// Gets or sets <see cref="Title"/> Alignment.
        /// </summary>
        public HorizontalAlignmentVariable TitleAlignment { get; set; }

        /// <summary>
        /// Gets or sets the foreground.
        /// </summary>
        public ColorVariable Foreground { get; set; }

        /// <summary>
        /// Gets or sets the Background.
        /// </summary>
        public PatternVariable Background { get; set; }

        /// <summary>
        /// Gets or sets the de-emphasized Background.
        /// </summary>
        public PatternVariable DeEmphasizedBackground { get; set; }

        /// <summary>
        ///  Gets or sets a value indicating whether 3D effect should be applied to the pie chart.
        /// </summary>
        public BooleanVariable Draw3D { get; set; }

        /// <summary>
        ///  Gets or sets a value indicating whether the drill-down icon should be drawn.
        /// </summary>
        public BooleanVariable DrawDrilldownIcon { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether percentages should be displayed in the legend.
        /// </summary>
        public PlotTypeVariable PlotType { get; set; }

        /// <summary>
        /// Gets or sets whether to draw frequency label.
        /// </summary>
        public BooleanVariable DrawFrequencyLabel { get; set; }

        /// <summary>
        /// Gets  frequency label location.
        /// </summary>
        public AutomaticDockVariable FrequencyLabelLocation { get; }

        /// <summary>
        /// Gets or sets  frequency labels properties.
        /// </summary>
        public LocalizedFrequencyNameProperties LocalizedFrequencyNameProperties { get; set; }

        /// <summary>
        /// Gets frequency name alignment.
        /// </summary>
        public HorizontalAlignmentVariable FrequencyNameAlignment { get; }

        /// <summary>
        /// Gets or sets LocalizedFrequencyNameOffsetX.
        /// </summary>
        public DoubleVariable LocalizedFrequencyNameOffsetX { get; set; }

        /// <summary>
        /// Gets or sets LocalizedFrequencyNameOffsetY.
        /// </summary>
        public DoubleVariable LocalizedFrequencyNameOffsetY { get; set; }

        /// <summary>
        /// Gets or sets the copyright source.
        /// </summary>
        public StringValueVariable CopyrightSource { get; set; }

        /// <summary>
        /// Gets or sets CopyrightLocation.
        /// </summary>
        public AutomaticDockVariable CopyrightLocation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the graph is hatched.
        /// </summary>
        public GradientVariable Gradient { get; set; }

        /// <summary>
        /// Gets or sets PlotAreaMargin.
        /// </summary>
        public DoubleVariable PlotAreaMargin { get; set; }

        /// <summary>
        /// Gets or sets TitleFont.
        /// </summary>
        public FontVariable TitleFont { get; set; }

        /// <summary>
        /// Gets or sets TitleFontSize.
        /// </summary>
        public SizeVariable TitleFontSize { get; set; }

        /// <summary>
        /// Gets or sets LegendFormatString.
        /// </summary>
        public StringValueVariable LegendFormatString { get; set; }

        /// <summary>
        /// Gets or sets TitleMri.
        /// </summary>
        public StringValueVariable TitleMri { get; set; }

        /// <summary>
        /// Gets or sets FrequencyTitle.
        /// </summary>
        public StringValueVariable FrequencyTitle { get; set; }

        /// <summary>
        /// Gets or sets PieAlignment.
        /// </summary>
        public AlignmentVariable PieAlignment { get; set; }

        /// <summary>
        /// Gets or sets DeEmphasizedForegroundPatternScalar.
        /// </summary>
        public DoubleVariable DeEmphasizedForegroundPatternScalar { get; set; }

        /// <summary>
        /// Gets or sets DeEmphasizedBackgroundPatternScalar.
        /// </summary>
        public DoubleVariable DeEmphasizedBackgroundPatternScalar { get; set; }

        /// <summary>
        /// Gets or sets Border.
        /// </summary>
        public BorderVariable Border { get; set; }

        /// <summary>
        /// Gets or sets LegendFont.
        /// </summary>
        public FontVariable LegendFont { get; set; }

        /// <summary>
        /// Gets or sets LegendFontSize.
        /// </summary>
        public SizeVariable LegendFontSize { get; set; }

        /// <summary>
        /// Gets or sets FrequencyFont.
        /// </summary>
        public FontVariable FrequencyFont { get; set; }

        /// <summary>
        /// Gets or sets FrequencyFontSize.
        /// </summary>
        public SizeVariable FrequencyFontSize { get; set; }

        /// <summary>
        /// Gets or sets CopyrightFont.
        /// </summary>
        public FontVariable CopyrightFont { get; set; }

        /// <summary>
        /// Gets or sets CopyrightFontSize.
        /// </summary>
        public SizeVariable CopyrightFontSize { get; set; }

        /// <summary>
        /// Gets or sets TitleOffsetX.
        /// </summary>
        public DoubleVariable TitleOffsetX { get; set; }

        /// <summary>
        /// Gets or sets TitleOffsetY.
        /// </summary>
        public DoubleVariable TitleOffsetY { get; set; }

        /// <summary>
        /// Gets or sets LegendOffsetX.
        /// </summary>
        public DoubleVariable LegendOffsetX { get; set; }

        /// <summary>
        /// Gets or sets LegendOffsetY.
        /// </summary>
        public DoubleVariable LegendOffsetY { get; set; }

        /// <summary>
        /// Gets or sets CopyrightOffsetX.
        /// </summary>
        public DoubleVariable CopyrightOffsetX { get; set; }

        /// <summary>
        /// Gets or sets CopyrightOffsetY.
        /// </summary>
        public DoubleVariable CopyrightOffsetY { get; set; }
    }
}
