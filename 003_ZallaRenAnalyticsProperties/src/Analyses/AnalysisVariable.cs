using ZallaRen.Common;
using ZallaRen.Common.Entities;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    /// <summary>
    /// Kinds of values an analysis variable can hold; most of them name a styling or calculation
    /// option enum used for editing and conversion.
    /// </summary>
    public enum VariableType
    {
        Integer,
        Decimal,
        Text,
        Boolean,
        Color,
        Gradient,
        Pattern,
        LineStyle,
        LineWidth,
        MarkerStyle,
        MarkerSize,
        Font,
        TextAlignment,
        ContentAlignment,
        AxisMinimumDetail,
        AxisTickMode,
        AxisManualStepUnit,
        ScaleMode,
        Dock,
        SyncScaleMode,
        AxisTitleLocation,
        ArrowStyle,
        LegendLayoutMode,
        LegendLocation,
        LineEndStyle,
        BalloonStyle,
        AnchorStyle,
        BorderSides,
        Orientation,
        AxisLocation,
        Margin,
        Size,
        ChartTextMode,
        SizeAlignment,
        RateOfChangeMethod,
        RateOfChangeMode,
        Frequency,
        PointInTime,
        Lag,
        SmoothingFactorType,
        DateTimeOffset,
        StatisticsCalculationMethod,
        DateTime,
        /// <summary>
        /// List and ListItem describe list channels and their items rather than scalar values.
        /// </summary>
        List,
        SeasonalAdjustmentMethod,
        ListItem,
        ChartTitleMode
    }

    public enum LineDashStyle
    {
        /// <summary>
        /// Specifies a solid line.
        /// </summary>
        Solid,

        /// <summary>
        /// Specifies a line that has alternating dashes and spaces.
        /// </summary>
        Dash ,

        /// <summary>
        /// Specifies a line that is composed of dots.
        /// </summary>
        Dot,

        /// <summary>
        /// Specifies a line that has alternating dashes and dots.
        /// </summary>
        DashDot,

        /// <summary>
        /// Specifies a line that has alternating patterns of dash, dot, 
        /// and dot.
        /// </summary>
        DashDotDot
    }

    /// <summary>
    /// Units for lengths or periods; Observation counts data points instead of calendar time.
    /// </summary>
    public enum StandardLengthUnit
    {
        Observation,
        Year,
        Quarter,
        Month,
        Week
    }

    /// <summary>
    /// What a calculation does when input values are missing.
    /// </summary>
    public enum MissingInputMode
    {
        /// <summary>
        /// Processing fails.
        /// </summary>
        Error,

        /// <summary>
        /// Non existing values are interpolated quadratically, missing values at the beginning and at the end are repeated from the next and last known values.
        /// </summary>
        Missing,

        /// <summary>
        /// All missing values are excluded.
        /// </summary>
        Exclude
    }

    public enum ColorDrawingStyle
    {
        /// <summary>
        /// Color is displayed as a "flat" area of color.
        /// </summary>
        Solid,

        /// <summary>
        /// Color gradient is displayed.
        /// </summary>
        Gradient,

        /// <summary>
        /// Color is drawn with color gradient from one location to other in
        /// a circular sequence of shapes.
        /// </summary>
        Radial,
    }

    public enum GlyphPattern
    {
        /// <summary>
        /// Specifies no special pattern.
        /// </summary>
        None,

        /// <summary>
        /// Specifies polka dots pattern.
        /// </summary>
        PolkaDot,

        /// <summary>
        /// Specifies a crosshatch pattern made of manually rotated lines.
        /// </summary>
        Grid,

        /// <summary>
        /// Specifies a pure crosshatch pattern.
        /// </summary>
        GridStraigth,

        /// <summary>
        /// Specifies a horizontal lines pattern.
        /// </summary>
        LinesHorizontal,

        /// <summary>
        /// Specifies a vertical lines pattern.
        /// </summary>
        LinesVertical,

        /// <summary>
        /// Specifies a diagonal lines pattern.
        /// </summary>
        LinesDiagonal,

        /// <summary>
        /// Specifies an inverted diagonal lines pattern.
        /// </summary>
        LinesDiagonalFlipped,

        /// <summary>
        /// Specifies a chess like pattern.
        /// </summary>
        Chess
    }

    /// <summary>
    /// Where a graph's style comes from: automatic, custom, or one of eight fixed templates.
    /// </summary>
    public enum GraphStyleSource
    {
        Automatic,
        Custom,
        TemplateStyle1,
        TemplateStyle2,
        TemplateStyle3,
        TemplateStyle4,
        TemplateStyle5,
        TemplateStyle6,
        TemplateStyle7,
        TemplateStyle8
    }

    /// <summary>
    /// FloatingPerPane gives each pane its own floating legend, while Floating uses a single one.
    /// </summary>
    public enum LegendLocation
    {
        Top,
        Left,
        Right,
        Bottom,
        Floating,
        FloatingPerPane
    }

    public enum FontUnit
    {
        Pixel,
        Point
    }

    public enum ChartTextMode
    {
        Hidden,
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// Drawing style of a group of graphs; NotUsed means the group is not drawn.
    /// </summary>
    public enum GraphGroupType
    {
        NotUsed,
        Line,
        Bar,
        StackedBar,
        Area,
        StackedArea,
        Fill,
        Stripe,
        OpenHighLowClose,
        Candlestick,
        ScatterLine,
        ScatterBubble,
        Bubble,
        Range
    }

    /// <summary>
    /// Settings of one channel as seen by an analysis calculation.
    /// </summary>
    public interface IInternalChannelSettings
    {
        /// <summary>
        /// Channel id (from <see cref="IOrderedChannelProperties.Id"/>).
        /// This maps back to a channel in the <see cref="ChannelSet"/>.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// In case the channel is a list item then the list id (value of <see cref="ChannelProperties.ListId"/>) of the list the channel is in.
        /// </summary>
        public string ListId { get; }

        /// <summary>
        /// Indicates if the channel is a list and can thus contain list items.
        /// </summary>
        public bool IsList { get; }

        /// <summary>
        /// Kept out of JSON because it refers back to the live property object.
        /// </summary>
        [JsonIgnore]
        public object ChannelProperties { get; }

        /// <summary>
        /// Description that should be displayed for the channel in the user interface. It is the result of the
        /// description expression (in <see cref="ChannelProperties.MainChannelGroup"/>).
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Indicates that an error should be displayed if this channel is picked as the series or list to draw the curve.
        /// One reason for this is that there is more then one series matchign the pattern in the data expression of this channel.
        /// </summary>
        public bool IsError { get; }

        /// <summary>
        /// Style and unit properties of the channel.
        /// </summary>
        public AnalysisChannelProperties AnalysisChannelProperties { get; }

        /// <summary>
        /// Metadata attributes of the series bound to this channel.
        /// </summary>
        public MetaAttributeCollection MetaAttributes { get; }

        public Series Series { get; }
    }
}
