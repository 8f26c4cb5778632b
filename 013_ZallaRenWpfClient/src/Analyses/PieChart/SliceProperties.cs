/*
 * Holds the settings and runtime values for one pie-chart slice as a flat set of properties, with
 * no logic of its own beyond storing them. Every setter passes its private field by reference to
 * the inherited UpdateProperty helper instead of assigning it directly. Properties marked
 * ManuscriptProperty or ManuscriptNestedProperty carry a label and a Default in their attribute,
 * while those marked PresentationProperty carry neither. Border color, width and dash style, their
 * forecast counterparts, and the offset each pair a value with a UseCustom flag. Most manuscript
 * settings also have a string companion ending in Source whose attribute names that setting in
 * VariableTargets.
 */
using ZallaRen.Common.Entities;
namespace ZallaRen.WpfClient.Analyses.PieChart
{
    using Analytics.Analyses.CommonProperties;
    using Analytics.Document;
    using Analytics.DynamicText;
    using System.Windows.Media;
    using Analytics.Analyses;
    using global::ZallaRen.DataSeries;

    /// <summary>
    /// Implements ISliceTemplate itself and also exposes a SliceTemplate property of that same
    /// interface type, so one slice's settings can refer to another template object.
    /// </summary>
    [ManuscriptGenerator]
    public class SliceProperties : ChannelPropertiesBase, IOrderedChannelProperties, ISliceTemplate, ICalendarIndexItem
    {
        private int m_index;
        private string m_legendText;
        /// <summary>
        /// Backs FallbackLegendText; the triple l in the field name is used as it stands by that
        /// property.
        /// </summary>
        private string m_falllbackLegendText;
        private TextMode m_legendMode;
        private IExpressionContext m_expressionContext;
        private GraphStyleSource m_graphStyleSource;
        /// <summary>
        /// Flag and value fields from here down come in pairs and start at their language defaults,
        /// so each width is 0.0 and each color is default(Color) until something assigns them.
        /// </summary>
        private bool m_useCustomBorderColor;
        private Color m_borderColor;
        private bool m_useCustomBorderWidth;
        private double m_borderWidth;
        private bool m_useCustomBorderDashStyle;
        private LineDashStyle m_borderDashStyle;
        private bool m_useCustomForecastBorderColor;
        private Color m_forecastBorderColor;
        private bool m_useCustomForecastBorderWidth;
        private double m_forecastBorderWidth;
        private bool m_useCustomForecastBorderDashStyle;
        private LineDashStyle m_forecastBorderDashStyle;
        private ISliceTemplate m_sliceTemplate;
        private double m_value;
        private bool m_isForecast;
        private LabelProperties m_label;
        private LabelProperties m_insideLabel;
        private bool m_isNew;
        private bool m_useCustomoffset;
        private double m_offset;
        private bool m_isOffset;
        /// <summary>
        /// Backs ValueId, whose attribute Default is the empty string, but the field itself starts
        /// null.
        /// </summary>
        private string m_valueId;
        /// <summary>
        /// Each field from here to m_isOffsetSource backs one Source string property, and all of
        /// them start null.
        /// </summary>
        private string m_pointInTimeSource;
        private string m_valueIdSource;
        private string m_legendModeSource;
        private string m_customLegendTextSource;
        private string m_graphStyleSourceSource;
        private string m_gradientColorSource;
        private string m_forecastGradientColorSource;
        private string m_useCustomBorderColorSource;
        private string m_borderColorSource;
        private string m_useCustomBorderWidthSource;
        private string m_borderWidthSource;
        private string m_useCustomBorderDashStyleSource;
        private string m_borderDashStyleSource;
        private string m_useCustomForecastBorderColorSource;
        private string m_forecastBorderColorSource;
        private string m_useCustomForecastBorderWidthSource;
        private string m_forecastBorderWidthSource;
        private string m_useCustomForecastBorderDashStyleSource;
        private string m_forecastBorderDashStyleSource;
        private string m_useCustomOffsetSource;
        private string m_offsetSource;
        private string m_isOffsetSource;
        /// <summary>
        /// Only the fields from here down have initializers; every field above starts at its
        /// language default of null, 0, false or the zero enum value.
        /// </summary>
        private PointInTime m_pointInTime = PointInTime.Empty;
        /// <summary>
        /// Starts as string.Empty, matching the attribute Default of CustomLegendText, whereas
        /// m_legendText and m_falllbackLegendText start null.
        /// </summary>
        private string m_customLegendText = string.Empty;
        /// <summary>
        /// Starts from default(Color) rather than DarkRed; ActualGradientColor is a presentation
        /// property, so no attribute Default applies to it.
        /// </summary>
        private GradientColor m_actualGradientColor = new GradientColor(default(Color));
        /// <summary>
        /// Each gradient gets its own GradientColor instance, so the two styled gradients start
        /// with the same color without being the same object.
        /// </summary>
        private GradientColor m_gradientColor = new GradientColor(Colors.DarkRed);
        private GradientColor m_forecastGradientColor = new GradientColor(Colors.DarkRed);

        /// <summary>
        /// Marked PersistOnlyWhenOtherChanges, as ValueId is; the attribute Default is the empty
        /// string while the field starts as PointInTime.Empty, and PointInTimeSource names this
        /// property in its VariableTargets.
        /// </summary>
        [ManuscriptProperty("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
        public PointInTime PointInTime
        {
            get { return m_pointInTime; }
            // Like every setter in this class, hands the field by reference to UpdateProperty, so
            // whatever that helper does on a write applies the same way to every property.
            set { UpdateProperty(ref m_pointInTime, value); }
        }
        [ManuscriptProperty("Value id", Default = "", PersistOnlyWhenOtherChanges = true)]
        public string ValueId
        {
            get { return m_valueId; }
            set { UpdateProperty(ref m_valueId, value); }
        }
        /// <summary>
        /// Presentation properties such as this one have no label or Default in their attribute and
        /// no Source companion.
        /// </summary>
        [PresentationProperty]
        public int Index
        {
            get { return m_index; }
            set { UpdateProperty(ref m_index, value); }
        }
        /// <summary>
        /// Stored as a double with no range check here, so zero, negative or NaN values are kept
        /// unchanged.
        /// </summary>
        [PresentationProperty]
        public double Value
        {
            get { return m_value; }
            set { UpdateProperty(ref m_value, value); }
        }
        /// <summary>
        /// Named to match the Forecast border and gradient settings below; this class stores both
        /// the normal and the forecast sets and does not itself choose between them by this flag.
        /// </summary>
        [PresentationProperty]
        public bool IsForecast
        {
            get { return m_isForecast; }
            set { UpdateProperty(ref m_isForecast, value); }
        }
        [PresentationProperty]
        public bool IsNew
        {
            get { return m_isNew; }
            set { UpdateProperty(ref m_isNew, value); }
        }


        /// <summary>
        /// LegendModeSource names this property in its VariableTargets; the field starts at the
        /// enum's zero value.
        /// </summary>
        [ManuscriptProperty("Legend mode", Default = TextMode.Default)]
        public TextMode LegendMode
        {
            get { return m_legendMode; }
            set { UpdateProperty(ref m_legendMode, value); }
        }


        /// <summary>
        /// Three legend strings sit side by side: LegendText and FallbackLegendText are
        /// presentation values with no default, and CustomLegendText is a manuscript setting;
        /// nothing in this class derives one from another.
        /// </summary>
        [PresentationProperty]
        public string LegendText
        {
            get { return m_legendText; }
            set { UpdateProperty(ref m_legendText, value); }
        }


        [PresentationProperty]
        public string FallbackLegendText
        {
            get { return m_falllbackLegendText; }
            set { UpdateProperty(ref m_falllbackLegendText, value); }
        }


        [ManuscriptProperty("Custom legend text", Default = "")]
        public string CustomLegendText
        {
            get { return m_customLegendText; }
            set { UpdateProperty(ref m_customLegendText, value); }
        }


        /// <summary>
        /// Both label objects are nested manuscript properties whose fields have no initializer, so
        /// each reads as null until one is assigned, and neither has a Source companion.
        /// </summary>
        [ManuscriptNestedProperty]
        public LabelProperties Label
        {
            get { return m_label; }
            set { UpdateProperty(ref m_label, value); }
        }

        [ManuscriptNestedProperty]
        public LabelProperties InsideLabel
        {
            get { return m_insideLabel; }
            set { UpdateProperty(ref m_insideLabel, value); }
        }
        /// <summary>
        /// The PresentationProperty attribute above the blank line still applies to
        /// ExpressionContext, since C# attaches it to the next declaration.
        /// </summary>
        [PresentationProperty]

        public IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set { UpdateProperty(ref m_expressionContext, value); }
        }
        /// <summary>
        /// The property shares its name with its enum type, which C# allows, and so its Source
        /// companion ends up named GraphStyleSourceSource.
        /// </summary>
        [ManuscriptProperty("Slice style source", Default = GraphStyleSource.LocalTheme)]
        public GraphStyleSource GraphStyleSource
        {
            get { return m_graphStyleSource; }
            set { UpdateProperty(ref m_graphStyleSource, value); }
        }

        [PresentationProperty]
        public GradientColor ActualGradientColor
        {
            get { return m_actualGradientColor; }
            set { UpdateProperty(ref m_actualGradientColor, value); }
        }

        /// <summary>
        /// Treated as a value type and marked as a style; the attribute Default of DarkRed matches
        /// the field initializer, and GradientColorSource targets it.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
        public GradientColor GradientColor
        {
            get { return m_gradientColor; }
            set { UpdateProperty(ref m_gradientColor, value); }
        }

        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
        public GradientColor ForecastGradientColor
        {
            get { return m_forecastGradientColor; }
            set { UpdateProperty(ref m_forecastGradientColor, value); }
        }

        /// <summary>
        /// Each UseCustom flag defaults to false in its attribute and sits just before the value it
        /// pairs with, here BorderColor; the class stores both and does not consult the flag
        /// itself.
        /// </summary>
        [ManuscriptProperty("UseCustomBorderColor", Default = false)]
        public bool UseCustomBorderColor
        {
             get { return m_useCustomBorderColor; }
            set { UpdateProperty(ref m_useCustomBorderColor, value); }
        }

        /// <summary>
        /// The field starts as default(Color), not the Black named in the attribute, until
        /// something assigns it.
        /// </summary>
        [ManuscriptProperty("Graph border color", Default = "Black", IsStyle = true)]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value); }
        }

        [ManuscriptProperty("UseCustomBorderWidth", Default = false)]
        public bool UseCustomBorderWidth
        {
             get { return m_useCustomBorderWidth; }
            set { UpdateProperty(ref m_useCustomBorderWidth, value); }
        }

        /// <summary>
        /// No range check is made, so zero or negative widths are stored as given; the field starts
        /// at 0.0 while the attribute names 2.0.
        /// </summary>
        [ManuscriptProperty("Border width", Default = 2.0, IsStyle = true)]
        public double BorderWidth
        {
            get { return m_borderWidth; }
            set { UpdateProperty(ref m_borderWidth, value); }
        }

        [ManuscriptProperty("UseCustomBorderDashStyle", Default = false)]
        public bool UseCustomBorderDashStyle
        {
             get { return m_useCustomBorderDashStyle; }
            set { UpdateProperty(ref m_useCustomBorderDashStyle, value); }
        }

        [ManuscriptProperty("Border style", Default = LineDashStyle.Solid, IsStyle = true)]
        public LineDashStyle BorderDashStyle
        {
            get { return m_borderDashStyle; }
            set { UpdateProperty(ref m_borderDashStyle, value); }
        }

        /// <summary>
        /// The forecast border settings mirror the three border pairs above one for one, each with
        /// its own flag and Source, so changing one set leaves the other untouched.
        /// </summary>
        [ManuscriptProperty("UseCustomForecastBorderColor", Default = false)]
        public bool UseCustomForecastBorderColor
        {
             get { return m_useCustomForecastBorderColor; }
            set { UpdateProperty(ref m_useCustomForecastBorderColor, value); }
        }

        [ManuscriptProperty("Graph forecast border color", Default = "Black", IsStyle = true)]
        public Color ForecastBorderColor
        {
            get { return m_forecastBorderColor; }
            set { UpdateProperty(ref m_forecastBorderColor, value); }
        }

        /// <summary>
        /// Same pairing as UseCustomBorderWidth, but applied to ForecastBorderWidth.
        /// </summary>
        [ManuscriptProperty("UseCustomForecastBorderWidth", Default = false)]
        public bool UseCustomForecastBorderWidth
        {
             get { return m_useCustomForecastBorderWidth; }
            set { UpdateProperty(ref m_useCustomForecastBorderWidth, value); }
        }

        /// <summary>
        /// Like BorderWidth, the field starts at 0.0 while the attribute names 2.0, and any value
        /// is stored without checks.
        /// </summary>
        [ManuscriptProperty("Forecast border width", Default = 2.0, IsStyle = true)]
        public double ForecastBorderWidth
        {
            get { return m_forecastBorderWidth; }
            set { UpdateProperty(ref m_forecastBorderWidth, value); }
        }

        [ManuscriptProperty("UseCustomForecastBorderDashStyle", Default = false)]
        public bool UseCustomForecastBorderDashStyle
        {
             get { return m_useCustomForecastBorderDashStyle; }
            set { UpdateProperty(ref m_useCustomForecastBorderDashStyle, value); }
        }

        [ManuscriptProperty("Forecast border style", Default = LineDashStyle.Solid, IsStyle = true)]
        public LineDashStyle ForecastBorderDashStyle
        {
            get { return m_forecastBorderDashStyle; }
            set { UpdateProperty(ref m_forecastBorderDashStyle, value); }
        }

        /// <summary>
        /// Backed by m_useCustomoffset, with a lower-case o, and paired with Offset below.
        /// </summary>
        [ManuscriptProperty("Use custom offset", Default = false)]
        public bool UseCustomOffset
        {
             get { return m_useCustomoffset; }
            set { UpdateProperty(ref m_useCustomoffset, value); }
        }

        /// <summary>
        /// The attribute names 30.0 as the default, but the field starts at 0.0 until assigned, and
        /// no range check is made on writes.
        /// </summary>
        [ManuscriptProperty("Offset", Default = 30.0)]
        public double Offset
        {
            get { return m_offset; }
            set { UpdateProperty(ref m_offset, value); }
        }

        /// <summary>
        /// Kept apart from UseCustomOffset: both flags default to false and each has its own
        /// Source, and this class does not link one to the other.
        /// </summary>
        [ManuscriptProperty("Is offset", Default = false)]
        public bool IsOffset
        {
            get { return m_isOffset; }
            set { UpdateProperty(ref m_isOffset, value); }
        }

        /// <summary>
        /// Typed as the ISliceTemplate interface this class implements, so it can hold another
        /// SliceProperties, any other implementation, or null, which is its starting value.
        /// </summary>
        [PresentationProperty]
        public ISliceTemplate SliceTemplate
        {
            get { return m_sliceTemplate; }
            set { UpdateProperty(ref m_sliceTemplate, value); }
        }
        /// <summary>
        /// Each Source property from here on is a string marked IsSource whose VariableTargets
        /// array names exactly one property of this class, and the string is stored as given.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "PointInTime" })]
        public string PointInTimeSource
        {
            get { return m_pointInTimeSource; }
            set { UpdateProperty(ref m_pointInTimeSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ValueId" })]
        public string ValueIdSource
        {
            get { return m_valueIdSource; }
            set { UpdateProperty(ref m_valueIdSource, value); }
        }


        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "LegendMode" })]
        public string LegendModeSource
        {
            get { return m_legendModeSource; }
            set { UpdateProperty(ref m_legendModeSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "CustomLegendText" })]
        public string CustomLegendTextSource
        {
            get { return m_customLegendTextSource; }
            set { UpdateProperty(ref m_customLegendTextSource, value); }
        }

        /// <summary>
        /// The doubled Source suffix comes from the target property itself being named
        /// GraphStyleSource.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "GraphStyleSource" })]
        public string GraphStyleSourceSource
        {
            get { return m_graphStyleSourceSource; }
            set { UpdateProperty(ref m_graphStyleSourceSource, value); }
        }  
        /// <summary>
        /// Targets the nested GradientColor property, so a manuscript value can be bound to a whole
        /// gradient as well as to simple fields.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "GradientColor" })]
        public string GradientColorSource
        {
            get { return m_gradientColorSource; }
            set { UpdateProperty(ref m_gradientColorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ForecastGradientColor" })]
        public string ForecastGradientColorSource
        {
            get { return m_forecastGradientColorSource; }
            set { UpdateProperty(ref m_forecastGradientColorSource, value); }
        }

        /// <summary>
        /// The border Sources come in the same flag-then-value order as the properties they target,
        /// so UseCustomBorderColor and BorderColor each have their own binding.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomBorderColor" })]
        public string UseCustomBorderColorSource
        {
            get { return m_useCustomBorderColorSource; }
            set { UpdateProperty(ref m_useCustomBorderColorSource, value); }
        }  

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderColor" })]
        public string BorderColorSource
        {
            get { return m_borderColorSource; }
            set { UpdateProperty(ref m_borderColorSource, value); }
        }  

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomBorderWidth" })]
        public string UseCustomBorderWidthSource
        {
            get { return m_useCustomBorderWidthSource; }
            set { UpdateProperty(ref m_useCustomBorderWidthSource, value); }
        }  

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderWidth" })]
        public string BorderWidthSource
        {
            get { return m_borderWidthSource; }
            set { UpdateProperty(ref m_borderWidthSource, value); }
        }  

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomBorderDashStyle" })]
        public string UseCustomBorderDashStyleSource
        {
            get { return m_useCustomBorderDashStyleSource; }
            set { UpdateProperty(ref m_useCustomBorderDashStyleSource, value); }
        }  

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderDashStyle" })]
        public string BorderDashStyleSource
        {
            get { return m_borderDashStyleSource; }
            set { UpdateProperty(ref m_borderDashStyleSource, value); }
        }  

        /// <summary>
        /// The forecast border Sources repeat that flag-then-value order for the three forecast
        /// pairs.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomForecastBorderColor" })]
        public string UseCustomForecastBorderColorSource
        {
            get { return m_useCustomForecastBorderColorSource; }
            set { UpdateProperty(ref m_useCustomForecastBorderColorSource, value); }
        }  

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ForecastBorderColor" })]
        public string ForecastBorderColorSource
        {
            get { return m_forecastBorderColorSource; }
            set { UpdateProperty(ref m_forecastBorderColorSource, value); }
        }  

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomForecastBorderWidth" })]
        public string UseCustomForecastBorderWidthSource
        {
            get { return m_useCustomForecastBorderWidthSource; }
            set { UpdateProperty(ref m_useCustomForecastBorderWidthSource, value); }
        }  

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ForecastBorderWidth" })]
        public string ForecastBorderWidthSource
        {
            get { return m_forecastBorderWidthSource; }
            set { UpdateProperty(ref m_forecastBorderWidthSource, value); }
        }  

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomForecastBorderDashStyle" })]
        public string UseCustomForecastBorderDashStyleSource
        {
            get { return m_useCustomForecastBorderDashStyleSource; }
            set { UpdateProperty(ref m_useCustomForecastBorderDashStyleSource, value); }
        }  

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ForecastBorderDashStyle" })]
        public string ForecastBorderDashStyleSource
        {
            get { return m_forecastBorderDashStyleSource; }
            set { UpdateProperty(ref m_forecastBorderDashStyleSource, value); }
        }  

        /// <summary>
        /// The three offset Sources close the list; IsOffset gets its own Source even though it has
        /// no UseCustom flag paired with it.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomOffset" })]
        public string UseCustomOffsetSource
        {
            get { return m_useCustomOffsetSource; }
            set { UpdateProperty(ref m_useCustomOffsetSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Offset" })]
        public string OffsetSource
        {
            get { return m_offsetSource; }
            set { UpdateProperty(ref m_offsetSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "IsOffset" })]
        public string IsOffsetSource
        {
            get { return m_isOffsetSource; }
            set { UpdateProperty(ref m_isOffsetSource, value); }
        }
    }
}
