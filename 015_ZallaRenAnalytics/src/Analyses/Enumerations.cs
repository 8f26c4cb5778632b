namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Layout mode for group layout.
    /// </summary>
    public enum LayoutMode { Square, SingleColumn, TwoColumns, ThreeColumns }

    /// <summary>
    /// The graph group type.
    /// </summary>
    public enum GraphGroupType { NotUsed, Line, Bar, StackedBar, Area, StackedArea, Fill, Stripe, OpenHighLowClose, Candlestick, ScatterLine, ScatterBubble, Bubble, Range }

    /// <summary>
    /// Chart visibility mode for displaying graph text in bar chart graph.
    /// </summary>
    public enum ChartTextMode { Hidden, Top, Bottom, Left, Right  }

    /// <summary>
    /// Chart scaling mode.
    /// </summary>
    public enum ChartScaleMode { Automatic, None, Thousands, Millions, Billions, Trillions }

    /// <summary>
    /// Marker style, used for marker series graphs.
    /// </summary>
    public enum MarkerStyle { Square, Circle, Triangle, Asterisk, Star, Rhomb }

    /// <summary>
    /// Line dash style, used for drawing lines.
    /// </summary>
    public enum LineDashStyle { Solid, Dash, Dot, DashDot, DashDotDot }

    /// <summary>
    /// Glyph pattern, used for filling graphs or regions.
    /// </summary>
    public enum GlyphPattern { None, PolkaDot, Grid, GridStraigth, LinesHorizontal, LinesVertical, LinesDiagonal, LinesDiagonalFlipped, Chess }

    /// <summary>
    /// Color drawing style, used for drawing lines or boxes.
    /// </summary>
    public enum ColorDrawingStyle { Solid, Gradient, Radial }

    /// <summary>
    /// Graph style source used for graph styles.
    /// </summary>
    public enum GraphStyleSource { Automatic, Custom, TemplateStyle1, TemplateStyle2, TemplateStyle3, TemplateStyle4, TemplateStyle5, TemplateStyle6, TemplateStyle7, TemplateStyle8 }

}
