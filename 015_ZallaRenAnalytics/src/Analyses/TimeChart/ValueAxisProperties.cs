/*
 * Groups the display options of a time chart value axis: title text and mode, scale mode, font and
 * colors, display range, step length and decimals, tick marks, major and minor grid lines,
 * logarithmic scaling, labels and spacing. Every setter goes through the base UpdateProperty, and
 * the doubles that default to NaN pass DoubleExtension.IsEqualValue as their comparison.
 * ManuscriptProperty attributes give a description and, for most settings, a default.
 * ManuscriptNestedProperty marks the grid-line and axis-title sub-objects, and
 * PresentationProperty marks Title and ExpressionContext, which are kept apart from the
 * manuscript-tagged CustomTitle and TitleMode.
 */
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class ValueAxisProperties : PropertyChangedBase
    {
        /// <summary>
        /// No initializer, so FontFamily is null until it is assigned, and its attribute declares
        /// no default.
        /// </summary>
        private FontFamily m_fontFamily;

        /// <summary>
        /// The title and scale mode fields have no initializers, so both start at their enum's zero
        /// value.
        /// </summary>
        private ChartTitleMode m_titleMode;

        private ChartScaleMode m_scaleMode;

        [ManuscriptProperty("Value axis title text", Default = "")]
        public string CustomTitle
        {
            get
            {
                // Reads m_customTitle, which is declared further down. Field initializers run
                // before any constructor whatever their position, so this starts as an empty
                // string, matching the attribute default.
                return this.m_customTitle;
            }
            set
            {
                this.UpdateProperty(ref m_customTitle, value, "CustomTitle");
            }
        }

        private string m_title;

        /// <summary>
        /// Title is kept apart from CustomTitle: it is tagged PresentationProperty with no default,
        /// and nothing in this class derives it from CustomTitle, TitleMode or ShowScaleInTitle, so
        /// it changes only when assigned directly.
        /// </summary>
        [PresentationProperty]
        public string Title
        {
            get
            {
                return this.m_title;
            }
            set
            {
                UpdateProperty(ref this.m_title, value, "Title");
            }
        }

        private IExpressionContext m_expressionContext;

        /// <summary>
        /// Like Title, this is tagged PresentationProperty and starts null.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get
            {
                return this.m_expressionContext;
            }
            set
            {
                UpdateProperty(ref this.m_expressionContext, value, "ExpressionContext");
            }
        }

        /// <summary>
        /// Stored without validation; the attribute names ChartScaleMode.Automatic as the default.
        /// </summary>
        [ManuscriptProperty("Value axis scale mode", Default = ChartScaleMode.Automatic)]
        public ChartScaleMode ScaleMode
        {
            get
            {
                return m_scaleMode;
            }
            set
            {
                this.UpdateProperty(ref m_scaleMode, value, "ScaleMode");
            }
        }

        [ManuscriptProperty("Show scale in title", Default = true)]
        public bool ShowScaleInTitle
        {
            get
            {
                // Backed by m_showScaleInTitle, which is set to true further down to match the
                // attribute default.
                return m_showScaleInTitle;
            }
            set
            {
                UpdateProperty(ref this.m_showScaleInTitle, value, "ShowScaleInTitle");
            }
        }

        [ManuscriptProperty("Value axis title mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TitleMode
        {
            get
            {
                return this.m_titleMode;
            }
            set
            {
                this.UpdateProperty(ref this.m_titleMode, value, "TitleMode");
            }
        }

        [ManuscriptProperty("Value axis font family")]
        public FontFamily FontFamily
        {
            get
            {
                return this.m_fontFamily;
            }
            set
            {
                this.UpdateProperty(ref this.m_fontFamily, value, "FontFamily");
            }
        }

        /// <summary>
        /// Starts at 12; the attribute writes this default as the string "12" rather than as a
        /// number.
        /// </summary>
        private double m_fontSize = 12;

        [ManuscriptProperty("Value axis font size", Default = "12")]
        public double FontSize
        {
            get
            {
                return this.m_fontSize;
            }
            set
            {
                this.UpdateProperty(ref this.m_fontSize, value, "FontSize");
            }
        }

        private FontStyle m_fontStyle = FontStyles.Normal;

        [ManuscriptProperty("Value axis font style")]
        public FontStyle FontStyle
        {
            get
            {
                return this.m_fontStyle;
            }
            set
            {
                this.UpdateProperty(ref this.m_fontStyle, value, "FontStyle");
            }
        }

        private FontWeight m_fontWeight = FontWeights.Normal;

        [ManuscriptProperty("Value axis font weight")]
        public FontWeight FontWeight
        {
            get
            {
                return this.m_fontWeight;
            }
            set
            {
                this.UpdateProperty(ref this.m_fontWeight, value, "FontWeight");
            }
        }

        /// <summary>
        /// Font style, weight and stretch start at FontStyles.Normal, FontWeights.Normal and
        /// FontStretches.Medium, and their attributes declare no default.
        /// </summary>
        private FontStretch m_fontStretch = FontStretches.Medium;

        [ManuscriptProperty("Value axis font strech")]
        public FontStretch FontStretch
        {
            get
            {
                return this.m_fontStretch;
            }
            set
            {
                this.UpdateProperty(ref this.m_fontStretch, value, "FontStretch");
            }
        }

        /// <summary>
        /// The text and tick mark colors both start black, matching their "Black" attribute
        /// defaults.
        /// </summary>
        private Color m_textColor = Colors.Black;

        [ManuscriptProperty("Value axis text color", Default = "Black")]
        public Color TextColor
        {
            get
            {
                return m_textColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_textColor, value, "TextColor");
            }
        }

        private Color m_tickMarkColor = Colors.Black;

        [ManuscriptProperty("Tick mark color", Default = "Black")]
        public Color TickMarkColor
        {
            get
            {
                return m_tickMarkColor;
            }
            set
            {
                UpdateProperty(ref this.m_tickMarkColor, value, "TickMarkColor");
            }
        }

        private string m_customTitle = string.Empty;

        private bool m_showScaleInTitle = true;

        /// <summary>
        /// The display range start and end, the step length and the logarithmic step all default to
        /// NaN, in both the field and the attribute.
        /// </summary>
        private double m_displayRangeStart = double.NaN;

        [ManuscriptProperty("Display range start", Default = double.NaN)]
        public double DisplayRangeStart
        {
            get
            {
                return m_displayRangeStart;
            }
            set
            {
                // Passes DoubleExtension.IsEqualValue as the comparison, as the other
                // NaN-defaulted doubles do, instead of the default comparison used by Spacing and
                // Distance.
                UpdateProperty(ref this.m_displayRangeStart, value, DoubleExtension.IsEqualValue, "DisplayRangeStart");
            }
        }

        private double m_displayRangeEnd = double.NaN;

        [ManuscriptProperty("Display range end", Default = double.NaN)]
        public double DisplayRangeEnd
        {
            get
            {
                return this.m_displayRangeEnd;
            }
            set
            {
                this.UpdateProperty(ref this.m_displayRangeEnd, value, DoubleExtension.IsEqualValue, "DisplayRangeEnd");
            }
        }

        private double m_stepLength = double.NaN;

        [ManuscriptProperty("Step length", Default = double.NaN)]
        public double StepLength
        {
            get
            {
                return m_stepLength;
            }
            set
            {
                UpdateProperty(ref this.m_stepLength, value, DoubleExtension.IsEqualValue, "StepLength");
            }
        }

        /// <summary>
        /// Decimals starts at -1 and MinorTickMarkDivisions at 5, each matching its attribute
        /// default; the setters accept any int with no range check.
        /// </summary>
        private int m_decimals = -1;

        [ManuscriptProperty("Decimals", Default = -1)]
        public int Decimals
        {
            get
            {
                return m_decimals;
            }
            set
            {
                UpdateProperty(ref this.m_decimals, value, "Decimals");
            }
        }

        private bool m_isReversed;

        /// <summary>
        /// Starts false, so the axis is not reversed by default.
        /// </summary>
        [ManuscriptProperty("Is reversed", Default = false)]
        public bool IsReversed
        {
            get
            {
                return this.m_isReversed;
            }
            set
            {
                this.UpdateProperty(ref this.m_isReversed, value, "IsReversed");
            }
        }

        /// <summary>
        /// No initializer, so GridLines, MinorGridLines and AxisTitle are null until a caller
        /// assigns instances; code that reads these nested settings must handle null.
        /// </summary>
        private MajorGridLinesProperties m_gridLines;

        [ManuscriptNestedProperty]
        public MajorGridLinesProperties GridLines
        {
            get
            {
                return this.m_gridLines;
            }
            set
            {
                this.UpdateProperty(ref this.m_gridLines, value, "GridLines");
            }
        }

        private MinorGridLinesProperties m_minorGridLines;

        [ManuscriptNestedProperty]
        public MinorGridLinesProperties MinorGridLines
        {
            get
            {
                return this.m_minorGridLines;
            }
            set
            {
                this.UpdateProperty(ref this.m_minorGridLines, value, "MinorGridLines");
            }
        }

        /// <summary>
        /// Starts false, matching the attribute, so minor tick marks are off by default.
        /// </summary>
        private bool m_showMinorTickMarks;

        [ManuscriptProperty("Show minor tick marks", Default = false)]
        public bool ShowMinorTickMarks
        {
            get
            {
                return m_showMinorTickMarks;
            }
            set
            {
                this.UpdateProperty(ref m_showMinorTickMarks, value, "ShowMinorTickMarks");
            }
        }

        private int m_minorTickMarkDivisions = 5;

        [ManuscriptProperty("Minor tick mark divisions", Default = 5)]
        public int MinorTickMarkDivisions
        {
            get
            {
                return this.m_minorTickMarkDivisions;
            }
            set
            {
                this.UpdateProperty(ref this.m_minorTickMarkDivisions, value, "MinorTickMarkDivisions");
            }
        }

        private bool m_useLogarithmicScale;

        /// <summary>
        /// Starts false. LogarithmicScaleStep below keeps its own NaN default and is stored whether
        /// or not this flag is set.
        /// </summary>
        [ManuscriptProperty("Logarithmic scale", Default = false)]
        public bool UseLogarithmicScale
        {
            get
            {
                return this.m_useLogarithmicScale;
            }
            set
            {
                this.UpdateProperty(ref this.m_useLogarithmicScale, value, "UseLogarithmicScale");
            }
        }

        private double m_logarithmicScaleStep = double.NaN;

        [ManuscriptProperty("Logarithmic scale step", Default = double.NaN)]
        public double LogarithmicScaleStep
        {
            get
            {
                return this.m_logarithmicScaleStep;
            }
            set
            {
                this.UpdateProperty(ref this.m_logarithmicScaleStep, value, DoubleExtension.IsEqualValue, "LogarithmicScaleStep");
            }
        }

        private AxisTitleProperties m_axisTitle;

        [ManuscriptNestedProperty]
        public AxisTitleProperties AxisTitle
        {
            get
            {
                return this.m_axisTitle;
            }
            set
            {
                this.UpdateProperty(ref this.m_axisTitle, value, "AxisTitle");
            }
        }
        
        /// <summary>
        /// Starts at AxisTickMode.Outside, the one enum setting here whose default is set in both
        /// the field and the attribute.
        /// </summary>
        private AxisTickMode m_tickMode = AxisTickMode.Outside;

        [ManuscriptProperty("Axis tick mode.", Default = AxisTickMode.Outside)]
        public AxisTickMode TickMode
        {
            get
            {
                return m_tickMode;
            }
            set
            {
                this.UpdateProperty(ref this.m_tickMode, value, "TickMode");
            }
        }

        /// <summary>
        /// Labels start shown, matching the attribute default of true.
        /// </summary>
        private bool m_showLabels = true;

        [ManuscriptProperty("Show labels", Default = true)]
        public bool ShowLabels
        {
            get
            {
                return this.m_showLabels;
            }
            set
            {
                this.UpdateProperty(ref this.m_showLabels, value, "ShowLabels");
            }
        }

        /// <summary>
        /// Spacing and Distance both start at 5 and, unlike the NaN-defaulted doubles, use
        /// UpdateProperty's default comparison.
        /// </summary>
        private double m_spacing = 5;

        [ManuscriptProperty("Spacing", Default = 5D)]
        public double Spacing
        {
            get
            {
                return m_spacing;
            }
            set
            {
                this.UpdateProperty(ref this.m_spacing, value, "Spacing");
            }
        }

        private double m_distance = 5;

        [ManuscriptProperty("Distance", Default = 5D)]
        public double Distance
        {
            get
            {
                return m_distance;
            }
            set
            {
                this.UpdateProperty(ref this.m_distance, value, "Distance");
            }
        }
    }
}
