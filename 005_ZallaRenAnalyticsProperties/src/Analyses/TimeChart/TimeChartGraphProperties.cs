/*
 * Holds one time-chart graph's settings, with property-change notification: styles for the graph
 * and a separate forecast range, data and display ranges, legend and animation. Values arrive two
 * ways. ApplyTo copies them from another instance through an optional name filter.
 * LoadRecordFromStoreGenerated reads the manuscript properties from a store, trying a stored
 * value, then GetDefaultValue when HasDefaultValue reports the name, then a literal. The
 * constructor's line width and marker size feed those defaults. While loading, the flat Color and
 * ForecastColor entries are mirrored into the two gradients through GradientColor.ApplyLegacy.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using static ZallaRen.AnalyticsProperties.ManuscriptUtilities;
using static ZallaRen.Common.Extensions.DoubleExtension;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// A set of properties that represent visual styles for graphs in Belnetor.Analytics.<br/>
    /// It was extended to be able to specifically control forecast styles.
    /// </summary>
    public abstract partial class TimeChartGraphProperties : ChannelPropertiesBase, IPropertyDefault, IGraphTemplate, IGeneratedApplyProperties<TimeChartGraphProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Readonly and set only by the parameterised constructor, so an instance made through the
        /// parameterless constructor keeps 0.0 here. GetDefaultValue returns this value for both
        /// LineWidth and ForecastLineWidth. That is how the loader fills those properties when the
        /// store holds no entry for them.
        /// </summary>
        private readonly double m_defaultLineWidth;
        /// <summary>
        /// Recorded by the parameterised constructor but not copied into m_markerSize there. It
        /// reaches MarkerSize and ForecastMarkerSize only through GetDefaultValue, for example when
        /// LoadRecordFromStoreGenerated finds no stored marker size. With the parameterless
        /// constructor it stays 0.0.
        /// </summary>
        private readonly double m_defaultMarkerSize;
        private LineEndStyle m_showDirection;
        private LineDashStyle m_lineDashStyle;
        private double m_lineWidth;
        private double m_borderWidth;
        private MarkerStyle m_markerStyle;
        private double m_markerSize;
        private LineDashStyle m_forecastLineDashStyle;
        private double m_forecastLineWidth;
        private double m_forecastBorderWidth;
        private MarkerStyle m_forecastMarkerStyle;
        private double m_forecastMarkerSize;
        private GraphStyleSource m_graphStyleSource;
        private bool m_useAlternateScale;
        private ChartTitleMode m_legendTextMode;
        private string m_customLegendText;
        /// <summary>
        /// Both label property fields start null. LoadRecordFromStoreGenerated creates them through
        /// the record factory when they are still null, and fills them in place when they already
        /// exist. ApplyTo throws if the source's value is null while its filter lets the property
        /// through.
        /// </summary>
        private ChartLabelProperties m_legendLabelProperties;
        private ChartLabelProperties m_valueLabels;

        /// <summary>
        /// The plain color and the gradient below both start from DarkRed, matching the attribute
        /// Default on Color and the literal the loader falls back to.
        /// </summary>
        private Color m_color = Colors.DarkRed;
        /// <summary>
        /// Each instance gets its own GradientColor object here, but loading does not keep it:
        /// LoadRecordFromStoreGenerated builds or converts a GradientColor, passes it with the flat
        /// Color entry through GradientColor.ApplyLegacy, and then assigns the result.
        /// </summary>
        private GradientColor m_gradientColor = new GradientColor(Colors.DarkRed);
        private Color m_upColor = Colors.Green;
        private Color m_downColor = Colors.DarkRed;
        private Color m_borderColor = Colors.Black;
        /// <summary>
        /// Initial bubble size. 25.0 is repeated in the attribute Default and as the loader's last
        /// fallback, so changing one without the others makes a fresh instance and one loaded
        /// without a stored value disagree.
        /// </summary>
        private double m_bubbleSize = 25.0;

        private Color m_markerColor = Colors.DarkRed;
        /// <summary>
        /// Static readonly, so MakeHalfTransparent runs once for the type, and the field
        /// initializers and GetDefaultValue hand out the same color value. The ForecastColor
        /// attribute names White as its Default, while the instance field and GetDefaultValue use
        /// this color instead.
        /// </summary>
        private static readonly Color DefaultForecastColor = Colors.DarkRed.MakeHalfTransparent();
        private Color m_forecastColor = DefaultForecastColor;
        private GradientColor m_forecastGradientColor = new GradientColor(DefaultForecastColor);

        /// <summary>
        /// Each forecast color has a static default built by passing its non-forecast counterpart's
        /// color through MakeHalfTransparent: Green for up, DarkRed for down and marker, Black for
        /// border. The same static is used by the field initializer and by GetDefaultValue, which
        /// keeps a fresh instance in step with one loaded without a stored value.
        /// </summary>
        private static readonly Color DefaultForecastUpColor = Colors.Green.MakeHalfTransparent();
        private Color m_forecastUpColor = DefaultForecastUpColor;

        private static readonly Color DefaultForecastDownColor = Colors.DarkRed.MakeHalfTransparent();
        private Color m_forecastDownColor = DefaultForecastDownColor;

        private static readonly Color DefaultForecastBorderColor = Colors.Black.MakeHalfTransparent();
        private Color m_forecastBorderColor = DefaultForecastBorderColor;

        private static readonly Color DefaultForecastMarkerColor = Colors.DarkRed.MakeHalfTransparent();
        private Color m_forecastMarkerColor = DefaultForecastMarkerColor;

        /// <summary>
        /// Starts at Int32.MaxValue, the same value the GraphIndex attribute gives as Default and
        /// the loader uses when nothing is stored.
        /// </summary>
        private int m_graphIndex = Int32.MaxValue;

        private bool m_hasInputError;
        private bool m_hasChartError;
        private IExpressionContextData m_expressionContext;
        /// <summary>
        /// Null until something assigns GlobalSeriesIndex. It carries JsonIgnore, and neither
        /// ApplyTo nor LoadRecordFromStoreGenerated touches it, so copying or loading leaves a
        /// target's own index in place.
        /// </summary>
        private int? m_globalSeriesIndex;
        private bool m_hasForecast;
        private bool m_includeNegativeValues;
        /// <summary>
        /// Display range bounds start as PointInTime.Empty. When the store has no entry,
        /// LoadRecordFromStoreGenerated replaces them with whatever the converter makes of the
        /// attribute's Default text, not with this initializer.
        /// </summary>
        private PointInTime m_displayRangeStart = PointInTime.Empty;
        private PointInTime m_displayRangeEnd = PointInTime.Empty;
        /// <summary>
        /// Index fields for the data range and the actual display range start at zero. They back
        /// presentation properties: ApplyTo copies them, but LoadRecordFromStoreGenerated does not
        /// read them from a store.
        /// </summary>
        private int m_dataRangeEnd;
        private int m_dataRangeStart;
        private int m_actualDisplayRangeStart;
        private int m_actualDisplayRangeEnd;
        private bool m_useGraphAnimationDelay;
        private double m_animationDelay;
        private bool m_useGraphAnimationDuration;
        /// <summary>
        /// 3 matches the AnimationDuration attribute Default of 3.0 and the loader's fallback of
        /// 3.0.
        /// </summary>
        private double m_animationDuration = 3;
        /// <summary>
        /// NaN is both the starting value and the loader's fallback for RelativeValue; its setter
        /// is the one that passes DoubleExtension.IsEqualValue.
        /// </summary>
        private double m_relativeValue = Double.NaN;
        private bool m_useGraphAnimateState;
        private AnimateWhenState m_animateState;
        private bool m_useGraphShowValuesOnHover;
        /// <summary>
        /// ShowValuesOnHover starts true, unlike the other flags in this class, matching its
        /// attribute Default and the loader's fallback of true.
        /// </summary>
        private bool m_showValuesOnHover = true;

        /// <summary>Constructs a TimeChartGraphProperties, intended for derived classes. </summary>
        protected TimeChartGraphProperties(double defaultLineWidth, double defaultMarkerSize)
        {
            // The given line width becomes both the remembered default and the current LineWidth,
            // so a new instance starts at that width before any load. The marker size is only
            // remembered here. MarkerSize, ForecastLineWidth and ForecastMarkerSize keep 0.0 until
            // they are set or loaded.
            this.m_defaultLineWidth = defaultLineWidth;
            this.m_lineWidth = defaultLineWidth;
            this.m_defaultMarkerSize = defaultMarkerSize;
        }

        /// <summary>Constructs a TimeChartGraphProperties, intended for deserialization. </summary>
        protected TimeChartGraphProperties()
        {
        }

        /// <summary>Get the series description with suffix, if any. </summary>
        public string LegendText
        {
            // Builds the legend label from Description and DescriptionSuffix. Both are
            // source-generated observable properties marked NotifyPropertyChangedFor LegendText,
            // so a change to either also raises a change for this computed property.
            get
            {
                // With no description but a suffix, the suffix is shown alone after its leading
                // separators are stripped. Example: Description null and DescriptionSuffix ",
                // Forecast" give "Forecast".
                if (String.IsNullOrEmpty(this.Description) && this.DescriptionSuffix != null)
                {
                    // TrimStart removes only a leading run of spaces and commas, so " ,, a, b"
                    // becomes "a, b"; separators inside the text or at its end are kept.
                    return this.DescriptionSuffix.TrimStart(' ', ',');
                }
                // String concatenation treats null as empty. Description "Sales" with suffix ",
                // Forecast" gives "Sales, Forecast", and Description "Sales" with a null suffix
                // gives "Sales". An empty Description with a null suffix, or both null, gives an
                // empty string rather than null.
                return this.Description + this.DescriptionSuffix;
            }
        }

        /// <summary>Gets or sets the graph index in the graph list. </summary>
        [JsonIgnore]
        public int? GlobalSeriesIndex
        {
            get { return this.m_globalSeriesIndex; }
            set { this.UpdateProperty(ref this.m_globalSeriesIndex, value, nameof(this.GlobalSeriesIndex)); }
        }

        /// <summary>Gets or sets whether a channel is automatically included in measured range. </summary>
        [PresentationProperty]
        public bool IsAutomatic { get; set; }

        /// <summary>Gets or sets whether the channel properties has an invalid input (eg. scale dates of backtesting analysis). </summary>
        [PresentationProperty]
        public bool HasInputError
        {
            get { return this.m_hasInputError; }
            set { this.UpdateProperty(ref this.m_hasInputError, value, nameof(this.HasInputError)); }
        }

        /// <summary>Gets or sets whether the data could not be evaluated, eg. because of an error in the expression. </summary>
        [PresentationProperty]
        public bool HasChartError
        {
            get { return this.m_hasChartError; }
            set { this.UpdateProperty(ref this.m_hasChartError, value, nameof(this.HasChartError)); }
        }

        /// <summary>Gets or sets the description of the graph (eg. as displayed in the GraphStylingControl's 'grid'). </summary>
        [PresentationProperty]
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(LegendText))]
        public partial string? Description { get; set; }

        /// <summary>Gets or sets the suffix to the description of the graph. </summary>
        [PresentationProperty]
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(LegendText))]
        public partial string? DescriptionSuffix { get; set; }

        /// <summary>Gets or sets the expression context for the expression (and channel) tied to the graph. </summary>
        [PresentationProperty]
        [JsonIgnore]
        public IExpressionContextData ExpressionContext
        {
            // ExpressionContext is excluded from JSON by JsonIgnore, yet ApplyTo still passes it
            // on to a target; the loader does not read it.
            get { return this.m_expressionContext; }
            set { this.UpdateProperty(ref this.m_expressionContext, value, nameof(this.ExpressionContext)); }
        }

        /// <summary> Gets or sets whether the graph has a forecast.<br/>Will cause forecast styling controls to show. </summary>
        [PresentationProperty]
        public bool HasForecast
        {
            get { return this.m_hasForecast; }
            set { this.UpdateProperty(ref this.m_hasForecast, value, nameof(this.HasForecast)); }
        }

        /// <summary>Gets or sets the data range start.<br/>This is the data index of the first value available in the expression. </summary>
        [PresentationProperty]
        public int DataRangeStart
        {
            get { return this.m_dataRangeStart; }
            // The notification name is a string literal here rather than nameof, as in the three
            // range-index properties below. Renaming any of these properties needs the literal
            // changed with it, or listeners matching on the name will miss the change.
            set { this.UpdateProperty(ref this.m_dataRangeStart, value, "DataRangeStart"); }
        }

        /// <summary>Gets or sets the data range end.<br/>This is the data index of the last value available in the expression. </summary>
        [PresentationProperty]
        public int DataRangeEnd
        {
            get { return this.m_dataRangeEnd; }
            set { this.UpdateProperty(ref this.m_dataRangeEnd, value, "DataRangeEnd"); }
        }

        /// <summary>Gets or sets the actual display range start.<br/>This is the data index of the first value to be displayed, as per the <see cref="DisplayRangeStart">DisplayRangeStart</see> property. </summary>
        [PresentationProperty]
        public int ActualDisplayRangeStart
        {
            get { return this.m_actualDisplayRangeStart; }
            set { this.UpdateProperty(ref this.m_actualDisplayRangeStart, value, "ActualDisplayRangeStart"); }
        }

        /// <summary>Gets or sets the actual display range end.<br/>This is the data index of the last value to be displayed, as per the <see cref="DisplayRangeStart">DisplayRangeStart</see> and <see cref="DisplayRangeEnd">DisplayRangeEnd</see> properties. </summary>
        [PresentationProperty]
        public int ActualDisplayRangeEnd
        {
            get { return this.m_actualDisplayRangeEnd; }
            set { this.UpdateProperty(ref this.m_actualDisplayRangeEnd, value, "ActualDisplayRangeEnd"); }
        }

        /// <summary>Gets or sets the series calendar. </summary>
        public SeriesCalendar DisplayRangeCalendar { get; set; }

        /// <summary>Gets or sets the source of the graph's styling. </summary>
        [ManuscriptProperty("Graph style source", Default = GraphStyleSource.Automatic, IsStyle = true)]
        public GraphStyleSource GraphStyleSource
        {
            get { return m_graphStyleSource; }
            set
            {
                // Only a real change is recorded: assigning the current value again neither
                // notifies nor overwrites PreviousGraphStyleSource.
                if (m_graphStyleSource != value)
                {
                    // The old value is saved before the field is overwritten, so derived classes
                    // can compare PreviousGraphStyleSource with the new one. Example: changing
                    // from Automatic to another source leaves PreviousGraphStyleSource at
                    // Automatic until the next real change.
                    PreviousGraphStyleSource = m_graphStyleSource;
                    m_graphStyleSource = value;
                    // The notification is raised after both fields are updated, so a handler that
                    // reads PreviousGraphStyleSource sees the value that was just replaced.
                    OnPropertyChanged(nameof(GraphStyleSource));
                }
            }
        }

        /// <summary>
        /// Private setter: only the GraphStyleSource setter writes it, including when ApplyTo or
        /// LoadRecordFromStoreGenerated assigns GraphStyleSource. It is excluded from JSON, is
        /// itself neither copied nor loaded, and starts at the enum's default value.
        /// </summary>
        [JsonIgnore]
        protected GraphStyleSource PreviousGraphStyleSource { get; private set; }

        /// <summary>Gets or sets the value to normalize the size of bubbles to. </summary>
        [ManuscriptProperty("Bubble size", Default = 25.0)]
        public double BubbleSize
        {
            get { return m_bubbleSize; }
            set { UpdateProperty(ref m_bubbleSize, value, nameof(BubbleSize)); }
        }

        /// <summary>Gets or sets the relative independent value. </summary>
        [ManuscriptProperty("Relative value", Default = Double.NaN)]
        public double RelativeValue
        {
            get { return m_relativeValue; }
            // Unlike the other setters, this one passes DoubleExtension.IsEqualValue to
            // UpdateProperty along with the value. The built-in == would treat NaN, the default
            // here, as unequal to itself.
            set { UpdateProperty(ref m_relativeValue, value, DoubleExtension.IsEqualValue, nameof(RelativeValue)); }
        }

        /// <summary>Gets or sets a point in time to start display graph from. </summary>
        [ManuscriptProperty("Start of display range", Default = "")]
        public PointInTime DisplayRangeStart
        {
            get { return m_displayRangeStart; }
            set { UpdateProperty(ref m_displayRangeStart, value, nameof(DisplayRangeStart)); }
        }

        /// <summary>Gets or sets a point in time to end display graph at. </summary>
        [ManuscriptProperty("End of display range", Default = "")]
        public PointInTime DisplayRangeEnd
        {
            get { return m_displayRangeEnd; }
            set { UpdateProperty(ref m_displayRangeEnd, value, nameof(DisplayRangeEnd)); }
        }

        /// <summary>Gets or sets the show direction end style. </summary>
        [ManuscriptProperty("Graph show direction")]
        public LineEndStyle ShowDirection
        {
            // ShowDirection's attribute gives no Default and HasDefaultValue does not list it. A
            // load without a stored value therefore sets it from the converter's CreateType for
            // LineEndStyle.
            get { return this.m_showDirection; }
            set { this.UpdateProperty(ref this.m_showDirection, value, nameof(this.ShowDirection)); }
        }

        /// <summary> Gets or sets the foreground color.<br/>Used for non-gradient graph colors, such as the filling color of bars and solid lines. </summary>
        [ManuscriptProperty("Graph foreground color", Default = "DarkRed", ReadOnly = true)]
        [JsonIgnore]
        public Color Color
        {
            // Color is marked ReadOnly for the manuscript layer and JsonIgnore for JSON; it is the
            // flat counterpart of GradientColor.StartColor. LoadRecordFromStoreGenerated sets it
            // from the store, and also feeds the same stored entry into GradientColor through
            // ApplyLegacy.
            get { return this.m_color; }
            set { this.UpdateProperty(ref this.m_color, value, nameof(this.Color)); }
        }

        /// <summary>
        /// The mirror attribute ties GradientColor.StartColor to the flat Color property and names
        /// GradientColor.ApplyLegacy for transferring back. The loader carries this out: it reads
        /// the stored Color entry, or DarkRed when absent, and passes it with the nested gradient
        /// to ApplyLegacy. ApplyTo assigns the object created through the record factory instead of
        /// editing the target's gradient.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
        [ManuscriptPropertyMirror(nameof(GradientColor.StartColor), nameof(Color), TransferBack = nameof(GradientColor.ApplyLegacy))]
        public GradientColor GradientColor
        {
            get { return this.m_gradientColor; }
            set { this.UpdateProperty(ref this.m_gradientColor, value, nameof(this.GradientColor)); }
        }

        /// <summary>Gets or sets the up color.<br/>Used for areas (like bars and top of the direction display of lines) that should use a different color when rising. </summary>
        [ManuscriptProperty("Graph up color", Default = "Green", IsStyle = true)]
        public Color UpColor
        {
            // UpColor, DownColor and BorderColor start at Green, DarkRed and Black. These are also
            // their attribute Defaults and the loader's literal fallbacks, since HasDefaultValue
            // lists none of them.
            get { return this.m_upColor; }
            set { this.UpdateProperty(ref this.m_upColor, value, nameof(this.UpColor)); }
        }

        /// <summary>Gets or sets the down color.<br/>Used for areas (like bars and top of the direction display of lines) that should use a different color when falling. </summary>
        [ManuscriptProperty("Graph down color", Default = "DarkRed", IsStyle = true)]
        public Color DownColor
        {
            get { return this.m_downColor; }
            set { this.UpdateProperty(ref this.m_downColor, value, nameof(this.DownColor)); }
        }

        /// <summary>Gets or sets the border color.<br/>Used for borders of graphs like bars and pies, might also control the direction display for lines. </summary>
        [ManuscriptProperty("Graph border color", Default = "Black", IsStyle = true)]
        public Color BorderColor
        {
            get { return this.m_borderColor; }
            set { this.UpdateProperty(ref this.m_borderColor, value, nameof(this.BorderColor)); }
        }

        /// <summary>Gets or sets the line width.<br/>Used for the line of curves and and the border of bar charts. </summary>
        [ManuscriptProperty("Line width", Default = 2.0, IsStyle = true)]
        public double LineWidth
        {
            // LineWidth starts at the constructor's default width. HasDefaultValue lists it, so
            // when the store has no entry the loader uses GetDefaultValue's constructor width, not
            // the attribute Default of 2.0.
            get { return this.m_lineWidth; }
            set { this.UpdateProperty(ref this.m_lineWidth, value, nameof(this.LineWidth)); }
        }

        /// <summary>Gets or sets the border width.<br/>Used for graphs with the concept of a border, like bar charts and pie charts.<br/>When the value is greater than 0, those graphs will have a border in the color specified by <see cref="BorderColor">BorderColor</see>. </summary>
        [ManuscriptProperty("Border width", Default = 0.0, IsStyle = true)]
        public double BorderWidth
        {
            // BorderWidth is not in HasDefaultValue, so a load without a stored value sets it to
            // 0.0, its attribute Default.
            get { return this.m_borderWidth; }
            set { this.UpdateProperty(ref this.m_borderWidth, value, nameof(this.BorderWidth)); }
        }

        /// <summary>Gets or sets the line style. </summary>
        [ManuscriptProperty("Line style", Default = LineDashStyle.Solid, IsStyle = true)]
        public LineDashStyle LineDashStyle
        {
            get { return this.m_lineDashStyle; }
            set { this.UpdateProperty(ref this.m_lineDashStyle, value, nameof(this.LineDashStyle)); }
        }

        /// <summary>Gets or sets the marker style. </summary>
        [ManuscriptProperty("Marker style", Default = MarkerStyle.Square, IsStyle = true)]
        public MarkerStyle MarkerStyle
        {
            get { return this.m_markerStyle; }
            set { this.UpdateProperty(ref this.m_markerStyle, value, nameof(this.MarkerStyle)); }
        }

        /// <summary>Gets or sets the marker color. </summary>
        [ManuscriptProperty("Marker color", Default = "DarkRed", IsStyle = true)]
        public Color MarkerColor
        {
            get { return this.m_markerColor; }
            set { this.UpdateProperty(ref this.m_markerColor, value, nameof(this.MarkerColor)); }
        }

        /// <summary>Gets or sets the marker size. </summary>
        [ManuscriptProperty("Marker size", IsStyle = true)]
        public double MarkerSize
        {
            // The attribute gives MarkerSize no Default. The loader gets it from GetDefaultValue,
            // which returns the marker size passed to the constructor.
            get { return this.m_markerSize; }
            set { this.UpdateProperty(ref this.m_markerSize, value, nameof(this.MarkerSize)); }
        }

        /// <summary>Gets or sets the forecast foreground color.<br/>Used for non-gradient graph colors, such as the filling color of bars and solid lines in the forecast range. </summary>
        [ManuscriptProperty("Graph forecast foreground color", Default = "White", ReadOnly = true)]
        public Color ForecastColor
        {
            // ForecastColor is listed by HasDefaultValue, so a load without a stored value uses
            // DefaultForecastColor from GetDefaultValue rather than the White named in this
            // attribute. It is also the flat source that the loader mirrors into
            // ForecastGradientColor.
            get { return this.m_forecastColor; }
            set { this.UpdateProperty(ref this.m_forecastColor, value, nameof(this.ForecastColor)); }
        }

        /// <summary>
        /// ForecastGradientColor is mirrored from ForecastColor the same way GradientColor is from
        /// Color. GetDefaultValue can build a default for it, but HasDefaultValue does not list it.
        /// A load with no stored gradient therefore converts the text White and then applies the
        /// ForecastColor entry through ApplyLegacy.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "White", IsStyle = true)]
        [ManuscriptPropertyMirror(nameof(GradientColor.StartColor), nameof(ForecastColor), TransferBack = nameof(GradientColor.ApplyLegacy))]
        public GradientColor ForecastGradientColor
        {
            get { return this.m_forecastGradientColor; }
            set { this.UpdateProperty(ref this.m_forecastGradientColor, value, nameof(this.ForecastGradientColor)); }
        }

        /// <summary>Gets or sets the forecast up color.<br/>Used for areas (like bars and top of the direction display of lines) that should use a different color when rising. </summary>
        [ManuscriptProperty("Graph forecast up color", IsStyle = true)]
        public Color ForecastUpColor
        {
            // The four forecast colors without an attribute Default (up, down, border and marker)
            // get theirs from GetDefaultValue, which returns the half-transparent statics declared
            // above.
            get { return this.m_forecastUpColor; }
            set { this.UpdateProperty(ref this.m_forecastUpColor, value, nameof(this.ForecastUpColor)); }
        }

        /// <summary>Gets or sets the forecast down color.<br/>Used for areas (like bars and top of the direction display of lines) that should use a different color when falling. </summary>
        [ManuscriptProperty("Graph forecast down color", IsStyle = true)]
        public Color ForecastDownColor
        {
            get { return this.m_forecastDownColor; }
            set { this.UpdateProperty(ref this.m_forecastDownColor, value, nameof(this.ForecastDownColor)); }
        }

        /// <summary>Gets or sets the forecast border color.<br/>Used for borders of graphs like bars and pies, might also control the direction display for lines. </summary>
        [ManuscriptProperty("Graph forecast border color", IsStyle = true)]
        public Color ForecastBorderColor
        {
            get { return this.m_forecastBorderColor; }
            set { this.UpdateProperty(ref this.m_forecastBorderColor, value, nameof(this.ForecastBorderColor)); }
        }

        /// <summary>Gets or sets the forecast line width.<br/>Used for the line of curves and and the border of bar charts. </summary>
        [ManuscriptProperty("Graph forecast line width", Default = 2.0, IsStyle = true)]
        public double ForecastLineWidth
        {
            // The attribute names 2.0, but HasDefaultValue lists ForecastLineWidth and
            // GetDefaultValue returns the constructor's line width, so a load without a stored
            // value uses that width. Example: an instance constructed with 1.5 and loaded from a
            // store lacking this entry gets 1.5.
            get { return this.m_forecastLineWidth; }
            set { this.UpdateProperty(ref this.m_forecastLineWidth, value, nameof(this.ForecastLineWidth)); }
        }

        /// <summary>Gets or sets the forecast border width.<br/>Used for graphs with the concept of a border, like bar charts and pie charts.<br/>When the value is greater than 0, those graphs will have a border in the color specified by <see cref="ForecastBorderColor">ForecastBorderColor</see>. </summary>
        [ManuscriptProperty("Graph forecast border width", Default = 0.0, IsStyle = true)]
        public double ForecastBorderWidth
        {
            get { return this.m_forecastBorderWidth; }
            set { this.UpdateProperty(ref this.m_forecastBorderWidth, value, nameof(this.ForecastBorderWidth)); }
        }

        /// <summary>Gets or sets the forecast line style. </summary>
        [ManuscriptProperty("Graph forecast line style", Default = LineDashStyle.Solid, IsStyle = true)]
        public LineDashStyle ForecastLineDashStyle
        {
            get { return this.m_forecastLineDashStyle; }
            set { this.UpdateProperty(ref this.m_forecastLineDashStyle, value, nameof(this.ForecastLineDashStyle)); }
        }

        /// <summary>Gets or sets the forecast marker style. </summary>
        [ManuscriptProperty("Graph forecast marker style", Default = MarkerStyle.Square, IsStyle = true)]
        public MarkerStyle ForecastMarkerStyle
        {
            get { return this.m_forecastMarkerStyle; }
            set { this.UpdateProperty(ref this.m_forecastMarkerStyle, value, nameof(this.ForecastMarkerStyle)); }
        }

        /// <summary>Gets or sets the forecast marker color. </summary>
        [ManuscriptProperty("Graph forecast marker color", IsStyle = true)]
        public Color ForecastMarkerColor
        {
            get { return this.m_forecastMarkerColor; }
            set { this.UpdateProperty(ref this.m_forecastMarkerColor, value, nameof(this.ForecastMarkerColor)); }
        }

        /// <summary> Gets or sets the forecast marker size. </summary>
        [ManuscriptProperty("Graph forecast marker size", IsStyle = true)]
        public double ForecastMarkerSize
        {
            // Shares the constructor's marker size with MarkerSize through GetDefaultValue; the
            // attribute gives no Default.
            get { return this.m_forecastMarkerSize; }
            set { this.UpdateProperty(ref this.m_forecastMarkerSize, value, nameof(this.ForecastMarkerSize)); }
        }

        /// <summary>Gets or sets the custom graph index. </summary> 
        [ManuscriptProperty("Graph index", Default = Int32.MaxValue)]
        public int GraphIndex
        {
            // Int32.MaxValue is the starting value, the attribute Default and the loader fallback
            // alike.
            get { return this.m_graphIndex; }
            set { this.UpdateProperty(ref this.m_graphIndex, value, nameof(this.GraphIndex)); }
        }

        /// <summary>Gets or sets whether the graph should use an alternate scale. </summary>
        [ManuscriptProperty("Use alternate scale", Default = false)]
        public bool UseAlternateScale
        {
            get { return this.m_useAlternateScale; }
            set { this.UpdateProperty(ref this.m_useAlternateScale, value, nameof(this.UseAlternateScale)); }
        }

        /// <summary>Gets or sets whether values under zero on the alternate scale should be included in data.<br/>Default setting for this is <c>False</c>. </summary>
        [ManuscriptProperty("Include negative values", Default = false)]
        public bool IncludeNegativeValues
        {
            get { return this.m_includeNegativeValues; }
            set { this.UpdateProperty(ref this.m_includeNegativeValues, value, nameof(this.IncludeNegativeValues)); }
        }

        /// <summary>Gets or sets the mode of the legend text (showing either automatic, manual or hidden legend text, as specified in <see cref="ChartTitleMode">ChartTitleMode</see>). </summary>
        [ManuscriptProperty("Legend text mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode LegendTextMode
        {
            get { return m_legendTextMode; }
            set
            {
                // Nothing happens when the mode is unchanged, so neither notification fires on a
                // repeated assignment.
                if (value != m_legendTextMode)
                {
                    // Whether HideFromLegend changes is decided before the field is overwritten,
                    // because it depends on both the old and the new mode. Example: Hidden to
                    // Automatic gives true because the old mode was Hidden, and Automatic to
                    // Hidden gives true because the new one is. A move between two non-Hidden
                    // modes gives false.
                    var needNotifyHideFromLegendChanged = value == ChartTitleMode.Hidden || m_legendTextMode == ChartTitleMode.Hidden;
                    m_legendTextMode = value;
                    OnPropertyChanged(nameof(LegendTextMode));
                    if (needNotifyHideFromLegendChanged)
                    {
                        // HideFromLegend is computed from LegendTextMode and has no setter of its
                        // own, so its change notification is raised here, after LegendTextMode's.
                        OnPropertyChanged(nameof(HideFromLegend));
                    }
                }
            }
        }

        /// <summary>
        /// Read-only view of LegendTextMode, excluded from JSON. ApplyTo does not copy it and the
        /// loader does not load it; it follows LegendTextMode.
        /// </summary>
        [JsonIgnore]
        public bool HideFromLegend => LegendTextMode == ChartTitleMode.Hidden;

        /// <summary>Gets or sets the custom legend text. </summary> 
        [ManuscriptProperty("Legend text")]
        public string CustomLegendText
        {
            // CustomLegendText may be null. The loader assigns null when the store has no entry,
            // and converts a stored value that is not a string through the converter.
            get { return this.m_customLegendText; }
            set { this.UpdateProperty(ref this.m_customLegendText, value, nameof(this.CustomLegendText)); }
        }

        /// <summary>Gets or sets the styles applied to legend text. </summary>
        [ManuscriptNestedProperty]
        public ChartLabelProperties LegendLabelProperties
        {
            // Setting this replaces the whole nested object. ApplyTo and the loader instead fill
            // an existing object in place, and assign a new one only when the current value is
            // null.
            get { return this.m_legendLabelProperties; }
            set { this.UpdateProperty(ref this.m_legendLabelProperties, value, nameof(this.LegendLabelProperties)); }
        }

        /// <summary>Gets or sets the styles applied to value text. </summary>
        [ManuscriptNestedProperty]
        public ChartLabelProperties ValueLabels
        {
            get { return this.m_valueLabels; }
            set { this.UpdateProperty(ref this.m_valueLabels, value, nameof(this.ValueLabels)); }
        }

        /// <summary>Gets or sets whether a custom animation state should be used. </summary>
        [ManuscriptProperty("Use Custom Animate State", Default = false)]
        public bool UseCustomAnimateState
        {
            // UseCustomAnimateState is stored in m_useGraphAnimateState. The flag and AnimateState
            // are separate properties, copied and loaded one after the other, and nothing in this
            // class ties one to the other.
            get { return this.m_useGraphAnimateState; }
            set { this.UpdateProperty(ref this.m_useGraphAnimateState, value, nameof(this.UseCustomAnimateState)); }
        }

        /// <summary>Gets or sets the animation state of the graph to animate when. </summary>
        [ManuscriptProperty("Animation Delay", Default = AnimateWhenState.AfterPrevious)]
        public AnimateWhenState AnimateState
        {
            // When nothing is stored, AnimateState falls back to AfterPrevious, its attribute
            // Default; HasDefaultValue does not list it.
            get { return m_animateState; }
            set { UpdateProperty(ref m_animateState, value, nameof(AnimateState)); }
        }

        /// <summary>Gets or sets whether a custom animation delay should be used. </summary>
        [ManuscriptProperty("Use Custom Animation Delay", Default = false)]
        public bool UseCustomAnimationDelay
        {
            get { return this.m_useGraphAnimationDelay; }
            set { this.UpdateProperty(ref this.m_useGraphAnimationDelay, value, nameof(this.UseCustomAnimationDelay)); }
        }

        /// <summary>Gets or sets the animation delay of the graph. </summary>
        [ManuscriptProperty("Animation Delay", Default = 0d)]
        public double AnimationDelay
        {
            // The delay, duration and hover settings each come as a UseCustom switch plus a value,
            // and each property is copied and loaded on its own. Their load fallbacks are false
            // and 0.0 for the delay pair, false and 3.0 for duration, and false and true for
            // hover.
            get { return this.m_animationDelay; }
            set { this.UpdateProperty(ref this.m_animationDelay, value, nameof(this.AnimationDelay)); }
        }

        /// <summary>Gets or sets whether a custom animation duration should be used.</summary>
        [ManuscriptProperty("Use Custom Animation Duration", Default = false)]
        public bool UseCustomAnimationDuration
        {
            get { return this.m_useGraphAnimationDuration; }
            set { this.UpdateProperty(ref this.m_useGraphAnimationDuration, value, nameof(this.UseCustomAnimationDuration)); }
        }

        /// <summary>Gets or sets the animation duration of the graph. </summary>
        [ManuscriptProperty("Animation Duration", Default = 3.0)]
        public double AnimationDuration
        {
            get { return this.m_animationDuration; }
            set { this.UpdateProperty(ref this.m_animationDuration, value, nameof(this.AnimationDuration)); }
        }

        /// <summary>Gets or sets whether a custom showValuesOnHover should be used. </summary>
        [ManuscriptProperty("Use Graph ShowValuesOnHover", Default = false)]
        public bool UseCustomShowValuesOnHover
        {
            get { return this.m_useGraphShowValuesOnHover; }
            set { this.UpdateProperty(ref this.m_useGraphShowValuesOnHover, value, nameof(this.UseCustomShowValuesOnHover)); }
        }

        /// <summary>Gets or sets whether the graph should display values on hover. </summary>
        [ManuscriptProperty("Show Data Point Values On Hover", Default = true)]
        public bool ShowValuesOnHover
        {
            get { return this.m_showValuesOnHover; }
            set { this.UpdateProperty(ref this.m_showValuesOnHover, value, nameof(this.ShowValuesOnHover)); }
        }

        /// <inheritdoc/>
        public virtual bool HasDefaultValue(string propertyName)
        {
            // Lists the properties whose defaults come from GetDefaultValue instead of a fixed
            // literal: the two widths and two sizes tied to the constructor, and the five
            // half-transparent forecast colors. The loader asks GetDefaultValue only for names
            // this returns true for, so an override that adds a name here must also handle it
            // there.
            switch (propertyName)
            {
                case nameof(this.LineWidth):
                case nameof(this.MarkerSize):
                case nameof(this.ForecastLineWidth):
                case nameof(this.ForecastDownColor):
                case nameof(this.ForecastMarkerSize):
                case nameof(this.ForecastColor):
                case nameof(this.ForecastUpColor):
                case nameof(this.ForecastBorderColor):
                case nameof(this.ForecastMarkerColor):
                    return true;
                default:
                    // Every other name, ForecastGradientColor included, reports no default. The
                    // loader then uses a literal matching the attribute Default, or the
                    // converter's CreateType.
                    return false;
            }
        }

        /// <inheritdoc/>
        public virtual object? GetDefaultValue(string propertyName)
        {
            // Returns a boxed value of the property's own type, so the loader's type test takes
            // the direct-cast path without conversion. Every name HasDefaultValue reports is
            // handled here.
            switch (propertyName)
            {
                case nameof(this.LineWidth):
                case nameof(this.ForecastLineWidth):
                    // Line width and forecast line width share the one constructor default; with
                    // the parameterless constructor this is 0.0.
                    return this.m_defaultLineWidth;
                case nameof(this.MarkerSize):
                case nameof(this.ForecastMarkerSize):
                    // Marker size and forecast marker size share the remembered constructor marker
                    // size in the same way.
                    return this.m_defaultMarkerSize;
                case nameof(this.ForecastColor):
                    return DefaultForecastColor;
                case nameof(this.ForecastGradientColor):
                    // A new GradientColor is built on every call, so no two callers receive the
                    // same instance. HasDefaultValue does not list this name.
                    return new GradientColor(DefaultForecastColor);
                case nameof(this.ForecastUpColor):
                    return DefaultForecastUpColor;
                case nameof(this.ForecastDownColor):
                    return DefaultForecastDownColor;
                case nameof(this.ForecastBorderColor):
                    return DefaultForecastBorderColor;
                case nameof(this.ForecastMarkerColor):
                    return DefaultForecastMarkerColor;
                default:
                    // Names outside the list throw ArgumentOutOfRangeException carrying the name,
                    // so calling this without first checking HasDefaultValue fails for most
                    // properties.
                    throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "Unhandled property name. ");
            }
        }

        /// <summary>
        /// Runs once, before the type is first used, handing ApplyVariablesGenerated to
        /// RegisterApplyVariables for TimeChartGraphProperties. The variable step for the nested
        /// label properties is therefore set up before any instance exists.
        /// </summary>
        static TimeChartGraphProperties()
        {
            RegisterApplyVariables<TimeChartGraphProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Untyped entry point for IGeneratedApplyProperties. It forwards to the virtual ApplyTo,
        /// so an override in a derived class also runs through here.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(
            object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
        {
            // A target of another type throws InvalidCastException. A null target passes the cast
            // and is then rejected by ApplyTo with ArgumentNullException.
            ApplyTo((TimeChartGraphProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies values from this instance onto target one property at a time. The filter is
        /// called with the source and the property name; a null filter copies every listed
        /// property. GlobalSeriesIndex, DisplayRangeCalendar and the computed properties are not
        /// copied. Nested gradients and label properties come last, through the record factory and
        /// ApplyProperties2.
        /// </summary>
        public virtual void ApplyTo(TimeChartGraphProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // This test repeats for every property: a null filter lets it through, otherwise the
            // filter decides by name. Values go through the target's setters, so setter logic such
            // as GraphStyleSource's previous-value tracking runs on the target.
            if (filter == null || filter(this, nameof(IsAutomatic)))
            {
                target.IsAutomatic = this.IsAutomatic;
            }
            if (filter == null || filter(this, nameof(HasInputError)))
            {
                target.HasInputError = this.HasInputError;
            }
            if (filter == null || filter(this, nameof(HasChartError)))
            {
                target.HasChartError = this.HasChartError;
            }
            if (filter == null || filter(this, nameof(Description)))
            {
                target.Description = this.Description;
            }
            if (filter == null || filter(this, nameof(DescriptionSuffix)))
            {
                target.DescriptionSuffix = this.DescriptionSuffix;
            }
            if (filter == null || filter(this, nameof(ExpressionContext)))
            {
                target.ExpressionContext = this.ExpressionContext;
            }
            if (filter == null || filter(this, nameof(HasForecast)))
            {
                target.HasForecast = this.HasForecast;
            }
            if (filter == null || filter(this, nameof(DataRangeStart)))
            {
                target.DataRangeStart = this.DataRangeStart;
            }
            if (filter == null || filter(this, nameof(DataRangeEnd)))
            {
                target.DataRangeEnd = this.DataRangeEnd;
            }
            if (filter == null || filter(this, nameof(ActualDisplayRangeStart)))
            {
                target.ActualDisplayRangeStart = this.ActualDisplayRangeStart;
            }
            if (filter == null || filter(this, nameof(ActualDisplayRangeEnd)))
            {
                target.ActualDisplayRangeEnd = this.ActualDisplayRangeEnd;
            }
            if (filter == null || filter(this, nameof(GraphStyleSource)))
            {
                // Assigning through the setter updates the target's PreviousGraphStyleSource when
                // the value differs.
                target.GraphStyleSource = this.GraphStyleSource;
            }
            if (filter == null || filter(this, nameof(BubbleSize)))
            {
                target.BubbleSize = this.BubbleSize;
            }
            if (filter == null || filter(this, nameof(RelativeValue)))
            {
                target.RelativeValue = this.RelativeValue;
            }
            if (filter == null || filter(this, nameof(DisplayRangeStart)))
            {
                target.DisplayRangeStart = this.DisplayRangeStart;
            }
            if (filter == null || filter(this, nameof(DisplayRangeEnd)))
            {
                target.DisplayRangeEnd = this.DisplayRangeEnd;
            }
            if (filter == null || filter(this, nameof(ShowDirection)))
            {
                target.ShowDirection = this.ShowDirection;
            }
            if (filter == null || filter(this, nameof(Color)))
            {
                // Only the flat Color is copied here. Unlike loading, ApplyTo does not mirror it
                // into GradientColor; GradientColor is copied on its own further down.
                target.Color = this.Color;
            }
            if (filter == null || filter(this, nameof(UpColor)))
            {
                target.UpColor = this.UpColor;
            }
            if (filter == null || filter(this, nameof(DownColor)))
            {
                target.DownColor = this.DownColor;
            }
            if (filter == null || filter(this, nameof(BorderColor)))
            {
                target.BorderColor = this.BorderColor;
            }
            if (filter == null || filter(this, nameof(LineWidth)))
            {
                target.LineWidth = this.LineWidth;
            }
            if (filter == null || filter(this, nameof(BorderWidth)))
            {
                target.BorderWidth = this.BorderWidth;
            }
            if (filter == null || filter(this, nameof(LineDashStyle)))
            {
                target.LineDashStyle = this.LineDashStyle;
            }
            if (filter == null || filter(this, nameof(MarkerStyle)))
            {
                target.MarkerStyle = this.MarkerStyle;
            }
            if (filter == null || filter(this, nameof(MarkerColor)))
            {
                target.MarkerColor = this.MarkerColor;
            }
            if (filter == null || filter(this, nameof(MarkerSize)))
            {
                target.MarkerSize = this.MarkerSize;
            }
            if (filter == null || filter(this, nameof(ForecastColor)))
            {
                target.ForecastColor = this.ForecastColor;
            }
            if (filter == null || filter(this, nameof(ForecastUpColor)))
            {
                target.ForecastUpColor = this.ForecastUpColor;
            }
            if (filter == null || filter(this, nameof(ForecastDownColor)))
            {
                target.ForecastDownColor = this.ForecastDownColor;
            }
            if (filter == null || filter(this, nameof(ForecastBorderColor)))
            {
                target.ForecastBorderColor = this.ForecastBorderColor;
            }
            if (filter == null || filter(this, nameof(ForecastLineWidth)))
            {
                target.ForecastLineWidth = this.ForecastLineWidth;
            }
            if (filter == null || filter(this, nameof(ForecastBorderWidth)))
            {
                target.ForecastBorderWidth = this.ForecastBorderWidth;
            }
            if (filter == null || filter(this, nameof(ForecastLineDashStyle)))
            {
                target.ForecastLineDashStyle = this.ForecastLineDashStyle;
            }
            if (filter == null || filter(this, nameof(ForecastMarkerStyle)))
            {
                target.ForecastMarkerStyle = this.ForecastMarkerStyle;
            }
            if (filter == null || filter(this, nameof(ForecastMarkerColor)))
            {
                target.ForecastMarkerColor = this.ForecastMarkerColor;
            }
            if (filter == null || filter(this, nameof(ForecastMarkerSize)))
            {
                target.ForecastMarkerSize = this.ForecastMarkerSize;
            }
            if (filter == null || filter(this, nameof(GraphIndex)))
            {
                target.GraphIndex = this.GraphIndex;
            }
            if (filter == null || filter(this, nameof(UseAlternateScale)))
            {
                target.UseAlternateScale = this.UseAlternateScale;
            }
            if (filter == null || filter(this, nameof(IncludeNegativeValues)))
            {
                target.IncludeNegativeValues = this.IncludeNegativeValues;
            }
            if (filter == null || filter(this, nameof(LegendTextMode)))
            {
                // The target's setter also raises HideFromLegend when the copied mode moves into
                // or out of Hidden.
                target.LegendTextMode = this.LegendTextMode;
            }
            if (filter == null || filter(this, nameof(CustomLegendText)))
            {
                target.CustomLegendText = this.CustomLegendText;
            }
            if (filter == null || filter(this, nameof(UseCustomAnimateState)))
            {
                target.UseCustomAnimateState = this.UseCustomAnimateState;
            }
            if (filter == null || filter(this, nameof(AnimateState)))
            {
                target.AnimateState = this.AnimateState;
            }
            if (filter == null || filter(this, nameof(UseCustomAnimationDelay)))
            {
                target.UseCustomAnimationDelay = this.UseCustomAnimationDelay;
            }
            if (filter == null || filter(this, nameof(AnimationDelay)))
            {
                target.AnimationDelay = this.AnimationDelay;
            }
            if (filter == null || filter(this, nameof(UseCustomAnimationDuration)))
            {
                target.UseCustomAnimationDuration = this.UseCustomAnimationDuration;
            }
            if (filter == null || filter(this, nameof(AnimationDuration)))
            {
                target.AnimationDuration = this.AnimationDuration;
            }
            if (filter == null || filter(this, nameof(UseCustomShowValuesOnHover)))
            {
                target.UseCustomShowValuesOnHover = this.UseCustomShowValuesOnHover;
            }
            if (filter == null || filter(this, nameof(ShowValuesOnHover)))
            {
                target.ShowValuesOnHover = this.ShowValuesOnHover;
            }
            // The source gradient must be non-null. A fresh object is obtained from the record
            // factory, filled from the source and then assigned, replacing the target's gradient
            // instead of editing it.
            if (filter == null || filter(this, nameof(GradientColor)))
            {
                // A null source gradient throws ArgumentException. By then the earlier properties
                // the filter allowed have already been copied, so the target is left partly
                // updated.
                var source = this.GradientColor ?? throw new ArgumentException("Nested property 'GradientColor' in source must not be null.");
                var existing = target.GradientColor;

                // The factory receives the type, the property name and the source gradient. If it
                // returns null, a default-constructed GradientColor is used instead, so value is
                // non-null from here on.
                var value = (GradientColor?)recordFactory.Create(typeof(GradientColor), nameof(GradientColor), source) ?? new GradientColor();
                if (value is null)
                {
                    throw new InvalidOperationException("Could not create nested value for GradientColor");
                }

                // ApplyProperties2 fills the new gradient from the source, passing the same
                // factory and filter down.
                ApplyProperties2(source, value, recordFactory, filter);

                // This assignment discards the target's previous gradient object.
                target.GradientColor = value;
            }
            // The forecast gradient goes through the same steps, with its own property name passed
            // to the factory.
            if (filter == null || filter(this, nameof(ForecastGradientColor)))
            {
                var source = this.ForecastGradientColor ?? throw new ArgumentException("Nested property 'ForecastGradientColor' in source must not be null.");
                var existing = target.ForecastGradientColor;

                var value = (GradientColor?)recordFactory.Create(typeof(GradientColor), nameof(ForecastGradientColor), source) ?? new GradientColor();
                if (value is null)
                {
                    throw new InvalidOperationException("Could not create nested value for ForecastGradientColor");
                }

                ApplyProperties2(source, value, recordFactory, filter);

                target.ForecastGradientColor = value;
            }
            // Label properties are handled differently from gradients: the target's existing
            // object is kept and filled in place, and a new one is created only when the target
            // has none.
            if (filter == null || filter(this, nameof(LegendLabelProperties)))
            {
                var source = this.LegendLabelProperties ?? throw new ArgumentException("Nested property 'LegendLabelProperties' in source must not be null.");
                var existing = target.LegendLabelProperties;

                if (existing == null)
                {
                    // The factory is tried first and default construction is the fallback. The new
                    // object is stored on the target before it is filled, so the target holds it
                    // even if filling throws.
                    existing = (ChartLabelProperties?)recordFactory.Create(typeof(ChartLabelProperties), nameof(LegendLabelProperties), source) ?? new ChartLabelProperties();
                    target.LegendLabelProperties = existing;
                }

                // Fills either the target's existing object or the one just created, using the
                // same filter.
                ApplyProperties2(source, existing, recordFactory, filter);
            }
            if (filter == null || filter(this, nameof(ValueLabels)))
            {
                // ValueLabels follows the same reuse-or-create pattern as LegendLabelProperties.
                var source = this.ValueLabels ?? throw new ArgumentException("Nested property 'ValueLabels' in source must not be null.");
                var existing = target.ValueLabels;

                if (existing == null)
                {
                    existing = (ChartLabelProperties?)recordFactory.Create(typeof(ChartLabelProperties), nameof(ValueLabels), source) ?? new ChartLabelProperties();
                    target.ValueLabels = existing;
                }

                ApplyProperties2(source, existing, recordFactory, filter);
            }
        }

        /// <summary>
        /// Applies document variables to the two nested label property sets held in a store. For
        /// each one present, the variables are applied to the nested properties as
        /// ChartLabelProperties, and the nested store is written back under the same name.
        /// Top-level values and the gradient colors are not visited by this method.
        /// </summary>
        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            IReadOnlyDictionary<string?, DocumentVariable> __variables,
            IConverter __converter)
        {
            ManuscriptPropertiesBase __nested;
            // TryGetNestedProperty reports whether the store holds that nested entry; when it does
            // not, this step is skipped and nothing is stored.
            if (__store.TryGetNestedProperty(nameof(LegendLabelProperties), out __nested))
            {
                __nested.ApplyVariables(typeof(ChartLabelProperties), __variables, __converter);
                // Writes the nested object's store back into the parent after the variables were
                // applied, keeping the parent's entry in step with the nested object.
                __store.StoreProperty(nameof(LegendLabelProperties), __nested.ManuscriptPropertyStore);
            }
            // The same local is reused for ValueLabels; TryGetNestedProperty overwrites it before
            // use.
            if (__store.TryGetNestedProperty(nameof(ValueLabels), out __nested))
            {
                __nested.ApplyVariables(typeof(ChartLabelProperties), __variables, __converter);
                __store.StoreProperty(nameof(ValueLabels), __nested.ManuscriptPropertyStore);
            }
        }

        /// <summary>
        /// Explicit IGeneratedLoadRecord entry. It calls the virtual loader, so a derived override
        /// runs here.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Sets each manuscript property from the store in a fixed order, then the nested gradients
        /// and label properties, then calls DoneSettingPropertiesFromSet when the instance
        /// implements IManuscriptPropertiesState. Presentation properties such as HasForecast or
        /// the range indices are not read. Each scalar tries a stored value, then GetDefaultValue
        /// when HasDefaultValue reports the name, then a literal. The class implements
        /// IPropertyDefault itself, so the middle test depends only on HasDefaultValue.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store, 
            IConverter __converter, 
            IRecordFactory __factory)
        {

            // A null result means the store has no value for the property, and the default
            // branches below take over.
            var __value_GraphStyleSource = __store.GetPropertyObject(nameof(GraphStyleSource));
            if (__value_GraphStyleSource != null)
            {
                // A value that is already of the property's type is assigned directly; any other
                // stored object is converted with ChangeType.
                if (__value_GraphStyleSource is GraphStyleSource)
                {
                    var __value = (GraphStyleSource)__value_GraphStyleSource;
                    this.GraphStyleSource = __value;
                }
                else
                {
                    this.GraphStyleSource = __converter.ChangeType<GraphStyleSource>(__value_GraphStyleSource);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(GraphStyleSource)))
            {
                // Reached only when HasDefaultValue reports the name. For this value-typed
                // property there is no final else, so a null default leaves GraphStyleSource
                // unchanged.
                var __defaultValue = __default.GetDefaultValue(nameof(GraphStyleSource));
                if (__defaultValue is GraphStyleSource)
                {
                    var __value = (GraphStyleSource)__defaultValue;
                    this.GraphStyleSource = __value;
                }
                else if (__defaultValue != null)
                {
                    this.GraphStyleSource = __converter.ChangeType<GraphStyleSource>(__defaultValue);
                }
            }
            else
            {
                // Literal fallback matching the attribute Default. Because this goes through the
                // setter, loading can change PreviousGraphStyleSource when the current value
                // differs.
                this.GraphStyleSource = GraphStyleSource.Automatic;
            }
            // Double properties follow the same steps. A stored boxed int is not a double, so it
            // goes to ChangeType instead of a direct unbox, which would throw
            // InvalidCastException.
            var __value_BubbleSize = __store.GetPropertyObject(nameof(BubbleSize));
            if (__value_BubbleSize != null)
            {
                if (__value_BubbleSize is double)
                {
                    var __value = (double)__value_BubbleSize;
                    this.BubbleSize = __value;
                }
                else
                {
                    this.BubbleSize = __converter.ChangeType<double>(__value_BubbleSize);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(BubbleSize)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(BubbleSize));
                if (__defaultValue is double)
                {
                    var __value = (double)__defaultValue;
                    this.BubbleSize = __value;
                }
                else if (__defaultValue != null)
                {
                    this.BubbleSize = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                // 25.0 matches the field initializer and the attribute Default.
                this.BubbleSize = 25.0;
            }
            var __value_RelativeValue = __store.GetPropertyObject(nameof(RelativeValue));
            if (__value_RelativeValue != null)
            {
                if (__value_RelativeValue is double)
                {
                    var __value = (double)__value_RelativeValue;
                    this.RelativeValue = __value;
                }
                else
                {
                    this.RelativeValue = __converter.ChangeType<double>(__value_RelativeValue);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(RelativeValue)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(RelativeValue));
                if (__defaultValue is double)
                {
                    var __value = (double)__defaultValue;
                    this.RelativeValue = __value;
                }
                else if (__defaultValue != null)
                {
                    this.RelativeValue = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                // NaN fallback; the RelativeValue setter passes this value on together with
                // DoubleExtension.IsEqualValue.
                this.RelativeValue = Double.NaN;
            }
            // PointInTime accepts null, so this block has an extra branch: a null default is
            // written as null instead of being skipped.
            var __value_DisplayRangeStart = __store.GetPropertyObject(nameof(DisplayRangeStart));
            if (__value_DisplayRangeStart != null)
            {
                if (__value_DisplayRangeStart is PointInTime)
                {
                    var __value = (PointInTime)__value_DisplayRangeStart;
                    this.DisplayRangeStart = __value;
                }
                else
                {
                    this.DisplayRangeStart = __converter.ChangeType<PointInTime>(__value_DisplayRangeStart);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(DisplayRangeStart)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(DisplayRangeStart));
                if (__defaultValue is PointInTime)
                {
                    var __value = (PointInTime)__defaultValue;
                    this.DisplayRangeStart = __value;
                }
                else if (__defaultValue != null)
                {
                    this.DisplayRangeStart = __converter.ChangeType<PointInTime>(__defaultValue);
                }
                else
                {
                    // Unlike the value-typed blocks, a null default is written through as null.
                    this.DisplayRangeStart = null;
                }
            }
            else
            {
                // With no stored value and no reported default, the attribute's Default text is
                // converted to a PointInTime. The loaded value therefore comes from the converter,
                // not from the PointInTime.Empty field initializer.
                this.DisplayRangeStart = __converter.ChangeType<PointInTime>("");
            }
            var __value_DisplayRangeEnd = __store.GetPropertyObject(nameof(DisplayRangeEnd));
            if (__value_DisplayRangeEnd != null)
            {
                if (__value_DisplayRangeEnd is PointInTime)
                {
                    var __value = (PointInTime)__value_DisplayRangeEnd;
                    this.DisplayRangeEnd = __value;
                }
                else
                {
                    this.DisplayRangeEnd = __converter.ChangeType<PointInTime>(__value_DisplayRangeEnd);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(DisplayRangeEnd)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(DisplayRangeEnd));
                if (__defaultValue is PointInTime)
                {
                    var __value = (PointInTime)__defaultValue;
                    this.DisplayRangeEnd = __value;
                }
                else if (__defaultValue != null)
                {
                    this.DisplayRangeEnd = __converter.ChangeType<PointInTime>(__defaultValue);
                }
                else
                {
                    this.DisplayRangeEnd = null;
                }
            }
            else
            {
                // The end of the range gets the same conversion of the Default text.
                this.DisplayRangeEnd = __converter.ChangeType<PointInTime>("");
            }
            var __value_ShowDirection = __store.GetPropertyObject(nameof(ShowDirection));
            if (__value_ShowDirection != null)
            {
                if (__value_ShowDirection is LineEndStyle)
                {
                    var __value = (LineEndStyle)__value_ShowDirection;
                    this.ShowDirection = __value;
                }
                else
                {
                    this.ShowDirection = __converter.ChangeType<LineEndStyle>(__value_ShowDirection);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ShowDirection)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(ShowDirection));
                if (__defaultValue is LineEndStyle)
                {
                    var __value = (LineEndStyle)__defaultValue;
                    this.ShowDirection = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ShowDirection = __converter.ChangeType<LineEndStyle>(__defaultValue);
                }
            }
            else
            {
                // ShowDirection has no attribute Default, so the converter's CreateType supplies
                // the LineEndStyle value for this fallback.
                this.ShowDirection = (LineEndStyle)__converter.CreateType(typeof(LineEndStyle));
            }
            var __value_Color = __store.GetPropertyObject(nameof(Color));
            if (__value_Color != null)
            {
                if (__value_Color is Color)
                {
                    var __value = (Color)__value_Color;
                    this.Color = __value;
                }
                else
                {
                    this.Color = __converter.ChangeType<Color>(__value_Color);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Color)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(Color));
                if (__defaultValue is Color)
                {
                    var __value = (Color)__defaultValue;
                    this.Color = __value;
                }
                else if (__defaultValue != null)
                {
                    this.Color = __converter.ChangeType<Color>(__defaultValue);
                }
            }
            else
            {
                // HasDefaultValue does not list Color, so the fallback converts the color name
                // DarkRed from text. The same stored entry is read again later for the
                // GradientColor mirror.
                this.Color = __converter.ChangeType<Color>("DarkRed");
            }
            var __value_UpColor = __store.GetPropertyObject(nameof(UpColor));
            if (__value_UpColor != null)
            {
                if (__value_UpColor is Color)
                {
                    var __value = (Color)__value_UpColor;
                    this.UpColor = __value;
                }
                else
                {
                    this.UpColor = __converter.ChangeType<Color>(__value_UpColor);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(UpColor)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(UpColor));
                if (__defaultValue is Color)
                {
                    var __value = (Color)__defaultValue;
                    this.UpColor = __value;
                }
                else if (__defaultValue != null)
                {
                    this.UpColor = __converter.ChangeType<Color>(__defaultValue);
                }
            }
            else
            {
                // Green for up, and below DarkRed for down and Black for border, are converted
                // from their names the same way.
                this.UpColor = __converter.ChangeType<Color>("Green");
            }
            var __value_DownColor = __store.GetPropertyObject(nameof(DownColor));
            if (__value_DownColor != null)
            {
                if (__value_DownColor is Color)
                {
                    var __value = (Color)__value_DownColor;
                    this.DownColor = __value;
                }
                else
                {
                    this.DownColor = __converter.ChangeType<Color>(__value_DownColor);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(DownColor)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(DownColor));
                if (__defaultValue is Color)
                {
                    var __value = (Color)__defaultValue;
                    this.DownColor = __value;
                }
                else if (__defaultValue != null)
                {
                    this.DownColor = __converter.ChangeType<Color>(__defaultValue);
                }
            }
            else
            {
                this.DownColor = __converter.ChangeType<Color>("DarkRed");
            }
            var __value_BorderColor = __store.GetPropertyObject(nameof(BorderColor));
            if (__value_BorderColor != null)
            {
                if (__value_BorderColor is Color)
                {
                    var __value = (Color)__value_BorderColor;
                    this.BorderColor = __value;
                }
                else
                {
                    this.BorderColor = __converter.ChangeType<Color>(__value_BorderColor);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(BorderColor)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(BorderColor));
                if (__defaultValue is Color)
                {
                    var __value = (Color)__defaultValue;
                    this.BorderColor = __value;
                }
                else if (__defaultValue != null)
                {
                    this.BorderColor = __converter.ChangeType<Color>(__defaultValue);
                }
            }
            else
            {
                this.BorderColor = __converter.ChangeType<Color>("Black");
            }
            // Worked case for a derived class constructed with default width 1.5. A stored 3.0
            // gives 3.0. With no stored entry, HasDefaultValue reports LineWidth and
            // GetDefaultValue returns the double 1.5, which is assigned directly. The literal 2.0
            // below is the fallback when HasDefaultValue does not report LineWidth.
            var __value_LineWidth = __store.GetPropertyObject(nameof(LineWidth));
            if (__value_LineWidth != null)
            {
                if (__value_LineWidth is double)
                {
                    var __value = (double)__value_LineWidth;
                    this.LineWidth = __value;
                }
                else
                {
                    this.LineWidth = __converter.ChangeType<double>(__value_LineWidth);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(LineWidth)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(LineWidth));
                if (__defaultValue is double)
                {
                    var __value = (double)__defaultValue;
                    this.LineWidth = __value;
                }
                else if (__defaultValue != null)
                {
                    this.LineWidth = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                this.LineWidth = 2.0;
            }
            var __value_BorderWidth = __store.GetPropertyObject(nameof(BorderWidth));
            if (__value_BorderWidth != null)
            {
                if (__value_BorderWidth is double)
                {
                    var __value = (double)__value_BorderWidth;
                    this.BorderWidth = __value;
                }
                else
                {
                    this.BorderWidth = __converter.ChangeType<double>(__value_BorderWidth);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(BorderWidth)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(BorderWidth));
                if (__defaultValue is double)
                {
                    var __value = (double)__defaultValue;
                    this.BorderWidth = __value;
                }
                else if (__defaultValue != null)
                {
                    this.BorderWidth = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                // BorderWidth is not in HasDefaultValue, so 0.0 is used when the store has
                // nothing.
                this.BorderWidth = 0.0;
            }
            var __value_LineDashStyle = __store.GetPropertyObject(nameof(LineDashStyle));
            if (__value_LineDashStyle != null)
            {
                if (__value_LineDashStyle is LineDashStyle)
                {
                    var __value = (LineDashStyle)__value_LineDashStyle;
                    this.LineDashStyle = __value;
                }
                else
                {
                    this.LineDashStyle = __converter.ChangeType<LineDashStyle>(__value_LineDashStyle);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(LineDashStyle)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(LineDashStyle));
                if (__defaultValue is LineDashStyle)
                {
                    var __value = (LineDashStyle)__defaultValue;
                    this.LineDashStyle = __value;
                }
                else if (__defaultValue != null)
                {
                    this.LineDashStyle = __converter.ChangeType<LineDashStyle>(__defaultValue);
                }
            }
            else
            {
                // LineDashStyle.Solid here, and MarkerStyle.Square below, come from the attribute
                // Defaults.
                this.LineDashStyle = LineDashStyle.Solid;
            }
            var __value_MarkerStyle = __store.GetPropertyObject(nameof(MarkerStyle));
            if (__value_MarkerStyle != null)
            {
                if (__value_MarkerStyle is MarkerStyle)
                {
                    var __value = (MarkerStyle)__value_MarkerStyle;
                    this.MarkerStyle = __value;
                }
                else
                {
                    this.MarkerStyle = __converter.ChangeType<MarkerStyle>(__value_MarkerStyle);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(MarkerStyle)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(MarkerStyle));
                if (__defaultValue is MarkerStyle)
                {
                    var __value = (MarkerStyle)__defaultValue;
                    this.MarkerStyle = __value;
                }
                else if (__defaultValue != null)
                {
                    this.MarkerStyle = __converter.ChangeType<MarkerStyle>(__defaultValue);
                }
            }
            else
            {
                this.MarkerStyle = MarkerStyle.Square;
            }
            var __value_MarkerColor = __store.GetPropertyObject(nameof(MarkerColor));
            if (__value_MarkerColor != null)
            {
                if (__value_MarkerColor is Color)
                {
                    var __value = (Color)__value_MarkerColor;
                    this.MarkerColor = __value;
                }
                else
                {
                    this.MarkerColor = __converter.ChangeType<Color>(__value_MarkerColor);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(MarkerColor)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(MarkerColor));
                if (__defaultValue is Color)
                {
                    var __value = (Color)__defaultValue;
                    this.MarkerColor = __value;
                }
                else if (__defaultValue != null)
                {
                    this.MarkerColor = __converter.ChangeType<Color>(__defaultValue);
                }
            }
            else
            {
                this.MarkerColor = __converter.ChangeType<Color>("DarkRed");
            }
            // HasDefaultValue reports MarkerSize, so an absent entry takes the constructor's
            // marker size from GetDefaultValue. The CreateType fallback applies when an override
            // stops reporting it.
            var __value_MarkerSize = __store.GetPropertyObject(nameof(MarkerSize));
            if (__value_MarkerSize != null)
            {
                if (__value_MarkerSize is double)
                {
                    var __value = (double)__value_MarkerSize;
                    this.MarkerSize = __value;
                }
                else
                {
                    this.MarkerSize = __converter.ChangeType<double>(__value_MarkerSize);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(MarkerSize)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(MarkerSize));
                if (__defaultValue is double)
                {
                    var __value = (double)__defaultValue;
                    this.MarkerSize = __value;
                }
                else if (__defaultValue != null)
                {
                    this.MarkerSize = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                this.MarkerSize = (double)__converter.CreateType(typeof(double));
            }
            var __value_ForecastColor = __store.GetPropertyObject(nameof(ForecastColor));
            if (__value_ForecastColor != null)
            {
                if (__value_ForecastColor is Color)
                {
                    var __value = (Color)__value_ForecastColor;
                    this.ForecastColor = __value;
                }
                else
                {
                    this.ForecastColor = __converter.ChangeType<Color>(__value_ForecastColor);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastColor)))
            {
                // HasDefaultValue reports ForecastColor, so when the store has no value this
                // branch supplies DefaultForecastColor, the half-transparent DarkRed.
                var __defaultValue = __default.GetDefaultValue(nameof(ForecastColor));
                if (__defaultValue is Color)
                {
                    var __value = (Color)__defaultValue;
                    this.ForecastColor = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ForecastColor = __converter.ChangeType<Color>(__defaultValue);
                }
            }
            else
            {
                // White, the attribute Default, is converted from text when HasDefaultValue does
                // not report ForecastColor.
                this.ForecastColor = __converter.ChangeType<Color>("White");
            }
            var __value_ForecastUpColor = __store.GetPropertyObject(nameof(ForecastUpColor));
            if (__value_ForecastUpColor != null)
            {
                if (__value_ForecastUpColor is Color)
                {
                    var __value = (Color)__value_ForecastUpColor;
                    this.ForecastUpColor = __value;
                }
                else
                {
                    this.ForecastUpColor = __converter.ChangeType<Color>(__value_ForecastUpColor);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastUpColor)))
            {
                // When not stored, the forecast up, down, border and marker colors each take their
                // half-transparent static from a default branch like this one.
                var __defaultValue = __default.GetDefaultValue(nameof(ForecastUpColor));
                if (__defaultValue is Color)
                {
                    var __value = (Color)__defaultValue;
                    this.ForecastUpColor = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ForecastUpColor = __converter.ChangeType<Color>(__defaultValue);
                }
            }
            else
            {
                this.ForecastUpColor = (Color)__converter.CreateType(typeof(Color));
            }
            var __value_ForecastDownColor = __store.GetPropertyObject(nameof(ForecastDownColor));
            if (__value_ForecastDownColor != null)
            {
                if (__value_ForecastDownColor is Color)
                {
                    var __value = (Color)__value_ForecastDownColor;
                    this.ForecastDownColor = __value;
                }
                else
                {
                    this.ForecastDownColor = __converter.ChangeType<Color>(__value_ForecastDownColor);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastDownColor)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(ForecastDownColor));
                if (__defaultValue is Color)
                {
                    var __value = (Color)__defaultValue;
                    this.ForecastDownColor = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ForecastDownColor = __converter.ChangeType<Color>(__defaultValue);
                }
            }
            else
            {
                this.ForecastDownColor = (Color)__converter.CreateType(typeof(Color));
            }
            var __value_ForecastBorderColor = __store.GetPropertyObject(nameof(ForecastBorderColor));
            if (__value_ForecastBorderColor != null)
            {
                if (__value_ForecastBorderColor is Color)
                {
                    var __value = (Color)__value_ForecastBorderColor;
                    this.ForecastBorderColor = __value;
                }
                else
                {
                    this.ForecastBorderColor = __converter.ChangeType<Color>(__value_ForecastBorderColor);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastBorderColor)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(ForecastBorderColor));
                if (__defaultValue is Color)
                {
                    var __value = (Color)__defaultValue;
                    this.ForecastBorderColor = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ForecastBorderColor = __converter.ChangeType<Color>(__defaultValue);
                }
            }
            else
            {
                this.ForecastBorderColor = (Color)__converter.CreateType(typeof(Color));
            }
            var __value_ForecastLineWidth = __store.GetPropertyObject(nameof(ForecastLineWidth));
            if (__value_ForecastLineWidth != null)
            {
                if (__value_ForecastLineWidth is double)
                {
                    var __value = (double)__value_ForecastLineWidth;
                    this.ForecastLineWidth = __value;
                }
                else
                {
                    this.ForecastLineWidth = __converter.ChangeType<double>(__value_ForecastLineWidth);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastLineWidth)))
            {
                // ForecastLineWidth's default is the constructor's line width, the same value
                // LineWidth receives.
                var __defaultValue = __default.GetDefaultValue(nameof(ForecastLineWidth));
                if (__defaultValue is double)
                {
                    var __value = (double)__defaultValue;
                    this.ForecastLineWidth = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ForecastLineWidth = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                this.ForecastLineWidth = 2.0;
            }
            var __value_ForecastBorderWidth = __store.GetPropertyObject(nameof(ForecastBorderWidth));
            if (__value_ForecastBorderWidth != null)
            {
                if (__value_ForecastBorderWidth is double)
                {
                    var __value = (double)__value_ForecastBorderWidth;
                    this.ForecastBorderWidth = __value;
                }
                else
                {
                    this.ForecastBorderWidth = __converter.ChangeType<double>(__value_ForecastBorderWidth);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastBorderWidth)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(ForecastBorderWidth));
                if (__defaultValue is double)
                {
                    var __value = (double)__defaultValue;
                    this.ForecastBorderWidth = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ForecastBorderWidth = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                this.ForecastBorderWidth = 0.0;
            }
            var __value_ForecastLineDashStyle = __store.GetPropertyObject(nameof(ForecastLineDashStyle));
            if (__value_ForecastLineDashStyle != null)
            {
                if (__value_ForecastLineDashStyle is LineDashStyle)
                {
                    var __value = (LineDashStyle)__value_ForecastLineDashStyle;
                    this.ForecastLineDashStyle = __value;
                }
                else
                {
                    this.ForecastLineDashStyle = __converter.ChangeType<LineDashStyle>(__value_ForecastLineDashStyle);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastLineDashStyle)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(ForecastLineDashStyle));
                if (__defaultValue is LineDashStyle)
                {
                    var __value = (LineDashStyle)__defaultValue;
                    this.ForecastLineDashStyle = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ForecastLineDashStyle = __converter.ChangeType<LineDashStyle>(__defaultValue);
                }
            }
            else
            {
                this.ForecastLineDashStyle = LineDashStyle.Solid;
            }
            var __value_ForecastMarkerStyle = __store.GetPropertyObject(nameof(ForecastMarkerStyle));
            if (__value_ForecastMarkerStyle != null)
            {
                if (__value_ForecastMarkerStyle is MarkerStyle)
                {
                    var __value = (MarkerStyle)__value_ForecastMarkerStyle;
                    this.ForecastMarkerStyle = __value;
                }
                else
                {
                    this.ForecastMarkerStyle = __converter.ChangeType<MarkerStyle>(__value_ForecastMarkerStyle);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastMarkerStyle)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(ForecastMarkerStyle));
                if (__defaultValue is MarkerStyle)
                {
                    var __value = (MarkerStyle)__defaultValue;
                    this.ForecastMarkerStyle = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ForecastMarkerStyle = __converter.ChangeType<MarkerStyle>(__defaultValue);
                }
            }
            else
            {
                this.ForecastMarkerStyle = MarkerStyle.Square;
            }
            var __value_ForecastMarkerColor = __store.GetPropertyObject(nameof(ForecastMarkerColor));
            if (__value_ForecastMarkerColor != null)
            {
                if (__value_ForecastMarkerColor is Color)
                {
                    var __value = (Color)__value_ForecastMarkerColor;
                    this.ForecastMarkerColor = __value;
                }
                else
                {
                    this.ForecastMarkerColor = __converter.ChangeType<Color>(__value_ForecastMarkerColor);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastMarkerColor)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(ForecastMarkerColor));
                if (__defaultValue is Color)
                {
                    var __value = (Color)__defaultValue;
                    this.ForecastMarkerColor = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ForecastMarkerColor = __converter.ChangeType<Color>(__defaultValue);
                }
            }
            else
            {
                this.ForecastMarkerColor = (Color)__converter.CreateType(typeof(Color));
            }
            var __value_ForecastMarkerSize = __store.GetPropertyObject(nameof(ForecastMarkerSize));
            if (__value_ForecastMarkerSize != null)
            {
                if (__value_ForecastMarkerSize is double)
                {
                    var __value = (double)__value_ForecastMarkerSize;
                    this.ForecastMarkerSize = __value;
                }
                else
                {
                    this.ForecastMarkerSize = __converter.ChangeType<double>(__value_ForecastMarkerSize);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastMarkerSize)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(ForecastMarkerSize));
                if (__defaultValue is double)
                {
                    var __value = (double)__defaultValue;
                    this.ForecastMarkerSize = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ForecastMarkerSize = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                // CreateType fallback for ForecastMarkerSize, whose attribute gives no Default.
                this.ForecastMarkerSize = (double)__converter.CreateType(typeof(double));
            }
            // GraphIndex falls back to Int32.MaxValue, as in the field initializer.
            var __value_GraphIndex = __store.GetPropertyObject(nameof(GraphIndex));
            if (__value_GraphIndex != null)
            {
                if (__value_GraphIndex is int)
                {
                    var __value = (int)__value_GraphIndex;
                    this.GraphIndex = __value;
                }
                else
                {
                    this.GraphIndex = __converter.ChangeType<int>(__value_GraphIndex);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(GraphIndex)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(GraphIndex));
                if (__defaultValue is int)
                {
                    var __value = (int)__defaultValue;
                    this.GraphIndex = __value;
                }
                else if (__defaultValue != null)
                {
                    this.GraphIndex = __converter.ChangeType<int>(__defaultValue);
                }
            }
            else
            {
                this.GraphIndex = Int32.MaxValue;
            }
            var __value_UseAlternateScale = __store.GetPropertyObject(nameof(UseAlternateScale));
            if (__value_UseAlternateScale != null)
            {
                if (__value_UseAlternateScale is bool)
                {
                    var __value = (bool)__value_UseAlternateScale;
                    this.UseAlternateScale = __value;
                }
                else
                {
                    this.UseAlternateScale = __converter.ChangeType<bool>(__value_UseAlternateScale);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(UseAlternateScale)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(UseAlternateScale));
                if (__defaultValue is bool)
                {
                    var __value = (bool)__defaultValue;
                    this.UseAlternateScale = __value;
                }
                else if (__defaultValue != null)
                {
                    this.UseAlternateScale = __converter.ChangeType<bool>(__defaultValue);
                }
            }
            else
            {
                this.UseAlternateScale = false;
            }
            var __value_IncludeNegativeValues = __store.GetPropertyObject(nameof(IncludeNegativeValues));
            if (__value_IncludeNegativeValues != null)
            {
                if (__value_IncludeNegativeValues is bool)
                {
                    var __value = (bool)__value_IncludeNegativeValues;
                    this.IncludeNegativeValues = __value;
                }
                else
                {
                    this.IncludeNegativeValues = __converter.ChangeType<bool>(__value_IncludeNegativeValues);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(IncludeNegativeValues)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(IncludeNegativeValues));
                if (__defaultValue is bool)
                {
                    var __value = (bool)__defaultValue;
                    this.IncludeNegativeValues = __value;
                }
                else if (__defaultValue != null)
                {
                    this.IncludeNegativeValues = __converter.ChangeType<bool>(__defaultValue);
                }
            }
            else
            {
                this.IncludeNegativeValues = false;
            }
            var __value_LegendTextMode = __store.GetPropertyObject(nameof(LegendTextMode));
            if (__value_LegendTextMode != null)
            {
                if (__value_LegendTextMode is ChartTitleMode)
                {
                    var __value = (ChartTitleMode)__value_LegendTextMode;
                    // Assigning through the setter also raises HideFromLegend when the loaded mode
                    // enters or leaves Hidden.
                    this.LegendTextMode = __value;
                }
                else
                {
                    this.LegendTextMode = __converter.ChangeType<ChartTitleMode>(__value_LegendTextMode);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(LegendTextMode)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(LegendTextMode));
                if (__defaultValue is ChartTitleMode)
                {
                    var __value = (ChartTitleMode)__defaultValue;
                    this.LegendTextMode = __value;
                }
                else if (__defaultValue != null)
                {
                    this.LegendTextMode = __converter.ChangeType<ChartTitleMode>(__defaultValue);
                }
            }
            else
            {
                this.LegendTextMode = ChartTitleMode.Automatic;
            }
            var __value_CustomLegendText = __store.GetPropertyObject(nameof(CustomLegendText));
            if (__value_CustomLegendText != null)
            {
                // Strings are matched with as rather than is, and a stored value that is not a
                // string is converted.
                var __value_String = __value_CustomLegendText as string;
                if (__value_String != null)
                {
                    this.CustomLegendText = __value_String;
                }
                else
                {
                    this.CustomLegendText = __converter.ChangeType<string>(__value_CustomLegendText);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(CustomLegendText)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(CustomLegendText));
                var __value_String = __defaultValue as string;
                if (__value_String != null)
                {
                    this.CustomLegendText = __value_String;
                }
                else if (__defaultValue != null)
                {
                    this.CustomLegendText = __converter.ChangeType<string>(__defaultValue);
                }
                else
                {
                    // A null default is written through as null, as for the PointInTime
                    // properties.
                    this.CustomLegendText = null;
                }
            }
            else
            {
                // CustomLegendText has no attribute Default, so a load without a stored value
                // clears any earlier text to null.
                this.CustomLegendText = null;
            }
            var __value_UseCustomAnimateState = __store.GetPropertyObject(nameof(UseCustomAnimateState));
            if (__value_UseCustomAnimateState != null)
            {
                if (__value_UseCustomAnimateState is bool)
                {
                    var __value = (bool)__value_UseCustomAnimateState;
                    this.UseCustomAnimateState = __value;
                }
                else
                {
                    this.UseCustomAnimateState = __converter.ChangeType<bool>(__value_UseCustomAnimateState);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(UseCustomAnimateState)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(UseCustomAnimateState));
                if (__defaultValue is bool)
                {
                    var __value = (bool)__defaultValue;
                    this.UseCustomAnimateState = __value;
                }
                else if (__defaultValue != null)
                {
                    this.UseCustomAnimateState = __converter.ChangeType<bool>(__defaultValue);
                }
            }
            else
            {
                this.UseCustomAnimateState = false;
            }
            var __value_AnimateState = __store.GetPropertyObject(nameof(AnimateState));
            if (__value_AnimateState != null)
            {
                if (__value_AnimateState is AnimateWhenState)
                {
                    var __value = (AnimateWhenState)__value_AnimateState;
                    this.AnimateState = __value;
                }
                else
                {
                    this.AnimateState = __converter.ChangeType<AnimateWhenState>(__value_AnimateState);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(AnimateState)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(AnimateState));
                if (__defaultValue is AnimateWhenState)
                {
                    var __value = (AnimateWhenState)__defaultValue;
                    this.AnimateState = __value;
                }
                else if (__defaultValue != null)
                {
                    this.AnimateState = __converter.ChangeType<AnimateWhenState>(__defaultValue);
                }
            }
            else
            {
                // AfterPrevious is the attribute Default for AnimateState.
                this.AnimateState = AnimateWhenState.AfterPrevious;
            }
            var __value_UseCustomAnimationDelay = __store.GetPropertyObject(nameof(UseCustomAnimationDelay));
            if (__value_UseCustomAnimationDelay != null)
            {
                if (__value_UseCustomAnimationDelay is bool)
                {
                    var __value = (bool)__value_UseCustomAnimationDelay;
                    this.UseCustomAnimationDelay = __value;
                }
                else
                {
                    this.UseCustomAnimationDelay = __converter.ChangeType<bool>(__value_UseCustomAnimationDelay);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(UseCustomAnimationDelay)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(UseCustomAnimationDelay));
                if (__defaultValue is bool)
                {
                    var __value = (bool)__defaultValue;
                    this.UseCustomAnimationDelay = __value;
                }
                else if (__defaultValue != null)
                {
                    this.UseCustomAnimationDelay = __converter.ChangeType<bool>(__defaultValue);
                }
            }
            else
            {
                this.UseCustomAnimationDelay = false;
            }
            var __value_AnimationDelay = __store.GetPropertyObject(nameof(AnimationDelay));
            if (__value_AnimationDelay != null)
            {
                if (__value_AnimationDelay is double)
                {
                    var __value = (double)__value_AnimationDelay;
                    this.AnimationDelay = __value;
                }
                else
                {
                    this.AnimationDelay = __converter.ChangeType<double>(__value_AnimationDelay);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(AnimationDelay)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(AnimationDelay));
                if (__defaultValue is double)
                {
                    var __value = (double)__defaultValue;
                    this.AnimationDelay = __value;
                }
                else if (__defaultValue != null)
                {
                    this.AnimationDelay = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                this.AnimationDelay = 0.0;
            }
            var __value_UseCustomAnimationDuration = __store.GetPropertyObject(nameof(UseCustomAnimationDuration));
            if (__value_UseCustomAnimationDuration != null)
            {
                if (__value_UseCustomAnimationDuration is bool)
                {
                    var __value = (bool)__value_UseCustomAnimationDuration;
                    this.UseCustomAnimationDuration = __value;
                }
                else
                {
                    this.UseCustomAnimationDuration = __converter.ChangeType<bool>(__value_UseCustomAnimationDuration);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(UseCustomAnimationDuration)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(UseCustomAnimationDuration));
                if (__defaultValue is bool)
                {
                    var __value = (bool)__defaultValue;
                    this.UseCustomAnimationDuration = __value;
                }
                else if (__defaultValue != null)
                {
                    this.UseCustomAnimationDuration = __converter.ChangeType<bool>(__defaultValue);
                }
            }
            else
            {
                this.UseCustomAnimationDuration = false;
            }
            var __value_AnimationDuration = __store.GetPropertyObject(nameof(AnimationDuration));
            if (__value_AnimationDuration != null)
            {
                if (__value_AnimationDuration is double)
                {
                    var __value = (double)__value_AnimationDuration;
                    this.AnimationDuration = __value;
                }
                else
                {
                    this.AnimationDuration = __converter.ChangeType<double>(__value_AnimationDuration);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(AnimationDuration)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(AnimationDuration));
                if (__defaultValue is double)
                {
                    var __value = (double)__defaultValue;
                    this.AnimationDuration = __value;
                }
                else if (__defaultValue != null)
                {
                    this.AnimationDuration = __converter.ChangeType<double>(__defaultValue);
                }
            }
            else
            {
                // 3.0 matches the field initializer of 3.
                this.AnimationDuration = 3.0;
            }
            var __value_UseCustomShowValuesOnHover = __store.GetPropertyObject(nameof(UseCustomShowValuesOnHover));
            if (__value_UseCustomShowValuesOnHover != null)
            {
                if (__value_UseCustomShowValuesOnHover is bool)
                {
                    var __value = (bool)__value_UseCustomShowValuesOnHover;
                    this.UseCustomShowValuesOnHover = __value;
                }
                else
                {
                    this.UseCustomShowValuesOnHover = __converter.ChangeType<bool>(__value_UseCustomShowValuesOnHover);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(UseCustomShowValuesOnHover)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(UseCustomShowValuesOnHover));
                if (__defaultValue is bool)
                {
                    var __value = (bool)__defaultValue;
                    this.UseCustomShowValuesOnHover = __value;
                }
                else if (__defaultValue != null)
                {
                    this.UseCustomShowValuesOnHover = __converter.ChangeType<bool>(__defaultValue);
                }
            }
            else
            {
                this.UseCustomShowValuesOnHover = false;
            }
            var __value_ShowValuesOnHover = __store.GetPropertyObject(nameof(ShowValuesOnHover));
            if (__value_ShowValuesOnHover != null)
            {
                if (__value_ShowValuesOnHover is bool)
                {
                    var __value = (bool)__value_ShowValuesOnHover;
                    this.ShowValuesOnHover = __value;
                }
                else
                {
                    this.ShowValuesOnHover = __converter.ChangeType<bool>(__value_ShowValuesOnHover);
                }
            }
            else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ShowValuesOnHover)))
            {
                var __defaultValue = __default.GetDefaultValue(nameof(ShowValuesOnHover));
                if (__defaultValue is bool)
                {
                    var __value = (bool)__defaultValue;
                    this.ShowValuesOnHover = __value;
                }
                else if (__defaultValue != null)
                {
                    this.ShowValuesOnHover = __converter.ChangeType<bool>(__defaultValue);
                }
            }
            else
            {
                // ShowValuesOnHover falls back to true; every other flag in this method falls back
                // to false.
                this.ShowValuesOnHover = true;
            }
            // A nested gradient is stored as its own ImmutableSearchTree of entries. Through the
            // as cast, any other stored object, or none, counts as absent.
            var __nestedStore_GradientColor = __store.GetPropertyObject(nameof(GradientColor)) as ImmutableSearchTree<string, object>;
            GradientColor? __nestedValue_GradientColor = null;
            // Without a nested store, the gradient comes from GetDefaultValue if reported, else
            // from converting the text DarkRed. HasDefaultValue does not list GradientColor, so
            // the conversion is what runs in this class.
            if (__nestedStore_GradientColor == null)
            {
                if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(GradientColor)))
                {
                    var __defaultNestedValue = __default.GetDefaultValue(nameof(GradientColor));
                    var __value_GradientColor = __defaultNestedValue as GradientColor;
                    if (__value_GradientColor != null)
                    {
                        __nestedValue_GradientColor = __value_GradientColor;
                    }
                    else if (__defaultNestedValue != null)
                    {
                        __nestedValue_GradientColor = __converter.ChangeType<GradientColor>(__defaultNestedValue);
                    }
                }
                else
                {
                    __nestedValue_GradientColor = __converter.ChangeType<GradientColor>("DarkRed");
                }
            }
            else
            {
                // The nested tree is wrapped in an AnalysisChannelProperties record named after
                // the property and passed to the factory.
                var __nestedRecord = new AnalysisChannelProperties(nameof(GradientColor), __nestedStore_GradientColor);
                // The factory decides the instance. When it returns null the gradient stays null,
                // and the property is left unchanged because both later steps test for null.
                __nestedValue_GradientColor = (GradientColor?)__factory.Create(typeof(GradientColor), nameof(GradientColor), __nestedRecord);
                if (__nestedValue_GradientColor != null)
                {
                    ((ManuscriptPropertiesBase)__nestedRecord).LoadRecord(__nestedValue_GradientColor, __converter, __factory);
                }
            }
            // Mirror step: the flat Color entry is applied to the gradient obtained above, whether
            // that gradient came from the store or from the fallback.
            if (__nestedValue_GradientColor != null)
            {
                // Reads the Color entry from the store again rather than this.Color. When it is
                // absent, the mirrored value comes from the same sources as Color's own load: the
                // reported default, or the name DarkRed.
                object? __value_StartColor = __store.GetPropertyObject(nameof(Color));
                if (__value_StartColor == null)
                {
                    if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Color)))
                    {
                        __value_StartColor = __default.GetDefaultValue(nameof(Color));
                    }
                    else
                    {
                        __value_StartColor = "DarkRed";
                    }
                }
                // Guards against a null default from an override of GetDefaultValue; with this
                // class's own HasDefaultValue the value is non-null here.
                if (__value_StartColor is not null)
                {
                    Color? __mirroredValue;
                    if (__value_StartColor is Color)
                    {
                        var __value = (Color)__value_StartColor;
                        __mirroredValue = __value;
                    }
                    else
                    {
                        __mirroredValue = __converter.ChangeType<Color>(__value_StartColor);
                    }
                    // GradientColor.ApplyLegacy takes the mirrored color and the current gradient,
                    // and its return value becomes the gradient. The forced .Value holds because
                    // both branches above assign a Color.
                    __nestedValue_GradientColor = GradientColor.ApplyLegacy(__mirroredValue!.Value, __nestedValue_GradientColor);
                }
            }
            if (__nestedValue_GradientColor != null)
            {
                // Assigned once, after mirroring, so the property never holds the unmirrored
                // gradient.
                this.GradientColor = __nestedValue_GradientColor;
            }
            // The forecast gradient repeats these steps with the ForecastColor entry and the text
            // White.
            var __nestedStore_ForecastGradientColor = __store.GetPropertyObject(nameof(ForecastGradientColor)) as ImmutableSearchTree<string, object>;
            GradientColor? __nestedValue_ForecastGradientColor = null;
            if (__nestedStore_ForecastGradientColor == null)
            {
                if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastGradientColor)))
                {
                    var __defaultNestedValue = __default.GetDefaultValue(nameof(ForecastGradientColor));
                    var __value_ForecastGradientColor = __defaultNestedValue as GradientColor;
                    if (__value_ForecastGradientColor != null)
                    {
                        __nestedValue_ForecastGradientColor = __value_ForecastGradientColor;
                    }
                    else if (__defaultNestedValue != null)
                    {
                        __nestedValue_ForecastGradientColor = __converter.ChangeType<GradientColor>(__defaultNestedValue);
                    }
                }
                else
                {
                    // HasDefaultValue does not list ForecastGradientColor, so with no nested store
                    // the gradient is converted from White, even though GetDefaultValue can build
                    // one from DefaultForecastColor.
                    __nestedValue_ForecastGradientColor = __converter.ChangeType<GradientColor>("White");
                }
            }
            else
            {
                var __nestedRecord = new AnalysisChannelProperties(nameof(ForecastGradientColor), __nestedStore_ForecastGradientColor);
                __nestedValue_ForecastGradientColor = (GradientColor?)__factory.Create(typeof(GradientColor), nameof(ForecastGradientColor), __nestedRecord);
                if (__nestedValue_ForecastGradientColor != null)
                {
                    ((ManuscriptPropertiesBase)__nestedRecord).LoadRecord(__nestedValue_ForecastGradientColor, __converter, __factory);
                }
            }
            if (__nestedValue_ForecastGradientColor != null)
            {
                object? __value_StartColor = __store.GetPropertyObject(nameof(ForecastColor));
                if (__value_StartColor == null)
                {
                    // HasDefaultValue reports ForecastColor, so an absent entry mirrors
                    // DefaultForecastColor onto the forecast gradient. Example: with neither entry
                    // stored, the gradient is converted from White and then passed through
                    // ApplyLegacy with the half-transparent DarkRed.
                    if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(ForecastColor)))
                    {
                        __value_StartColor = __default.GetDefaultValue(nameof(ForecastColor));
                    }
                    else
                    {
                        __value_StartColor = "White";
                    }
                }
                if (__value_StartColor is not null)
                {
                    Color? __mirroredValue;
                    if (__value_StartColor is Color)
                    {
                        var __value = (Color)__value_StartColor;
                        __mirroredValue = __value;
                    }
                    else
                    {
                        __mirroredValue = __converter.ChangeType<Color>(__value_StartColor);
                    }
                    __nestedValue_ForecastGradientColor = GradientColor.ApplyLegacy(__mirroredValue!.Value, __nestedValue_ForecastGradientColor);
                }
            }
            if (__nestedValue_ForecastGradientColor != null)
            {
                this.ForecastGradientColor = __nestedValue_ForecastGradientColor;
            }
            // Label properties are loaded into the existing object when there is one. A missing
            // nested store is replaced by ImmutableSearchTree.Empty, so the nested load runs
            // either way.
            var __nestedStore_LegendLabelProperties = __store.GetPropertyObject(nameof(LegendLabelProperties)) as ImmutableSearchTree<string, object>;
            if (LegendLabelProperties is { } LegendLabelProperties__value)
            {
                ((ManuscriptPropertiesBase)new AnalysisChannelProperties(nameof(LegendLabelProperties), __nestedStore_LegendLabelProperties ?? ImmutableSearchTree<string, object>.Empty))
                    .LoadRecord(LegendLabelProperties__value, __converter, __factory);
            }
            else
            {
                // With no existing object, the factory creates one, which is loaded before it is
                // assigned. A null from the factory leaves the property null.
                var __nestedRecord = new AnalysisChannelProperties(nameof(LegendLabelProperties), __nestedStore_LegendLabelProperties ?? ImmutableSearchTree<string, object>.Empty);
                var __nestedValue = (ChartLabelProperties?)__factory.Create(typeof(ChartLabelProperties), nameof(LegendLabelProperties), __nestedRecord);
                if (__nestedValue != null)
                {
                    ((ManuscriptPropertiesBase)__nestedRecord).LoadRecord(__nestedValue, __converter, __factory);
                    this.LegendLabelProperties = __nestedValue;
                }
            }
            // ValueLabels is loaded the same way. The call to DoneSettingPropertiesFromSet comes
            // after it, so that call sees every property set above.
            var __nestedStore_ValueLabels = __store.GetPropertyObject(nameof(ValueLabels)) as ImmutableSearchTree<string, object>;
            if (ValueLabels is { } ValueLabels__value)
            {
                ((ManuscriptPropertiesBase)new AnalysisChannelProperties(nameof(ValueLabels), __nestedStore_ValueLabels ?? ImmutableSearchTree<string, object>.Empty))
                    .LoadRecord(ValueLabels__value, __converter, __factory);
            }
            else
            {
                var __nestedRecord = new AnalysisChannelProperties(nameof(ValueLabels), __nestedStore_ValueLabels ?? ImmutableSearchTree<string, object>.Empty);
                var __nestedValue = (ChartLabelProperties?)__factory.Create(typeof(ChartLabelProperties), nameof(ValueLabels), __nestedRecord);
                if (__nestedValue != null)
                {
                    ((ManuscriptPropertiesBase)__nestedRecord).LoadRecord(__nestedValue, __converter, __factory);
                    this.ValueLabels = __nestedValue;
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
