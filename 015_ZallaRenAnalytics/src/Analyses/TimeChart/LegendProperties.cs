/*
 * Holds every setting of a time chart legend: visibility, placement, layout, fonts, colors, border
 * and spacing, each an observable property written through the base class's UpdateProperty. Most
 * properties carry a ManuscriptProperty label and a Default that the field's starting value
 * repeats, such as 12.0 for font size and 10.0 for distance. ActualShowLegend and
 * ExpressionContext carry only PresentationProperty and no Default. The fields behind those two
 * and Background are declared after the properties, which C# allows. No property reads another, so
 * ShowLegend and ActualShowLegend are stored independently.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Utilities;
using System.Windows;
using System.Windows.Media;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class LegendProperties : PropertyChangedBase
    {
        /// <summary>
        /// Empty, so starting values come only from field initializers, and a field without one
        /// starts at its type's default.
        /// </summary>
        public LegendProperties()
        {
        }

        /// <summary>
        /// Show analysis, show legend and vertical fit start true; show labels, horizontal fit and
        /// reverse order start false, each equal to its attribute Default.
        /// </summary>
        private bool m_showAnalysisInLegend = true;
        private bool m_showLegend = true;
        private bool m_showLegendLabels;
        /// <summary>
        /// Null until set; the font family attribute gives no Default.
        /// </summary>
        private FontFamily m_fontFamily;
        /// <summary>
        /// Layout mode and location have no initializer, so they start at their enum's default
        /// values; their attributes name MultipleColumns and Bottom separately.
        /// </summary>
        private LegendLayoutMode m_layoutMode;
        private LegendLocation m_location;
        private Color m_textColor = Colors.Black;
        /// <summary>
        /// Held as 12.0 while the attribute states its Default as the string "12"; change both
        /// together so a new legend and a restored default stay equal.
        /// </summary>
        private double m_fontSize = 12.0;
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontWeight m_fontWeight = FontWeights.Normal;
        private FontStretch m_fontStretch = FontStretches.Medium;
        private Color m_borderColor = Colors.LightBlue;
        private double m_borderWidth = 1.0;
        private bool m_borderRounding = true;
        /// <summary>
        /// Left and Top start at 0 and Right and Bottom at 0.5, each equal to its attribute
        /// Default; nothing in this class relates the four values to one another.
        /// </summary>
        private double m_left;
        private double m_top;
        private double m_right = 0.5;
        private double m_bottom = 0.5;
        /// <summary>
        /// The field starts at 4.0, as the attribute below declares, so a new legend and a
        /// restored default give the same margin.
        /// </summary>
        private double m_margin = 4.0;
        private bool m_horizontalFit;
        private bool m_verticalFit = true;
        private HorizontalAlignment m_alignment = HorizontalAlignment.Stretch;
        private double m_distance = 10.0;
        private bool m_isReversed;
        /// <summary>
        /// Item spacing starts at 4.0, equal both to its own Default and to the margin's.
        /// </summary>
        private double m_spacing = 4.0;
        /// <summary>
        /// Black at alpha 12 of 255; the BackgroundColor Default "#0C000000" encodes the same
        /// value, 0x0C being 12.
        /// </summary>
        private Color m_backgroundColor = Color.FromArgb(12, 0, 0, 0);

        /// <summary>
        /// Has no ManuscriptProperty label or Default, unlike ShowLegend, and starts false because
        /// its field has no initializer.
        /// </summary>
        [PresentationProperty]
        public bool ActualShowLegend
        {
            get { return m_actualShowLegend; }
            set { UpdateProperty(ref m_actualShowLegend, value); }
        }

        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set { UpdateProperty(ref m_expressionContext, value); }
        }

        [ManuscriptProperty("Legend location", Default = LegendLocation.Bottom)]
        public LegendLocation Location
        {
            get { return m_location; }
            set { UpdateProperty(ref m_location, value); }
        }

        [ManuscriptProperty("Show analysis in legend", Default = true)]
        public bool ShowAnalysisInLegend
        {
            get { return m_showAnalysisInLegend; }
            set { UpdateProperty(ref m_showAnalysisInLegend, value); }
        }

        [ManuscriptProperty("Show legend", Default=true)]
        public bool ShowLegend
        {
            get { return m_showLegend; }
            set { UpdateProperty(ref m_showLegend, value); }
        }

        [ManuscriptProperty("Show legend labels", Default = false)]
        public bool ShowLegendLabels
        {
            get { return m_showLegendLabels; }
            set { UpdateProperty(ref m_showLegendLabels, value); }
        }

        /// <summary>
        /// nameof keeps both mirrored names in step with renames, while the TransferBack value
        /// "ApplyLegacy" is a plain string literal and would not follow one.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true)]
        [ManuscriptPropertyMirror(nameof(GradientColor.StartColor), nameof(BackgroundColor), TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get { return m_background; }
            set { UpdateProperty(ref m_background, value); }
        }

        /// <summary>
        /// The ReadOnly flag sits on the attribute only; the property itself keeps a public setter.
        /// </summary>
        [ManuscriptProperty("Ornament background color", Default = "#0C000000", ReadOnly = true)]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value); }
        }

        [ManuscriptProperty("Legend text color", Default = "Black")]
        public Color TextColor
        {
            get { return m_textColor; }
            set { UpdateProperty(ref m_textColor, value); }
        }

        [ManuscriptProperty("Legend font family")]
        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set { UpdateProperty(ref m_fontFamily, value); }
        }

        [ManuscriptProperty("Legend font size", Default = "12")]
        public double FontSize
        {
            get { return m_fontSize; }
            set { UpdateProperty(ref m_fontSize, value); }
        }

        [ManuscriptProperty("Legend font style")]
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { UpdateProperty(ref m_fontStyle, value); }
        }

        [ManuscriptProperty("Legend font weight")]
        public FontWeight FontWeight
        {
            get { return m_fontWeight; }
            set { UpdateProperty(ref m_fontWeight, value); }
        }

        [ManuscriptProperty("Legend font strech")]
        public FontStretch FontStretch
        {
            get { return m_fontStretch; }
            set { UpdateProperty(ref m_fontStretch, value); }
        }

        [ManuscriptProperty("Legend border color", Default = "LightBlue")]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value); }
        }

        /// <summary>
        /// Border width 1.0, LightBlue border color and rounded corners are the same defaults the
        /// graph area uses.
        /// </summary>
        [ManuscriptProperty("Legend border width", Default = 1.0)]
        public double BorderWidth
        {
            get { return m_borderWidth; }
            set { UpdateProperty(ref m_borderWidth, value); }
        }

        [ManuscriptProperty("Rounded corners on legend border", Default = true)]
        public bool BorderRounding
        {
            get { return m_borderRounding; }
            set { UpdateProperty(ref m_borderRounding, value); }
        }

        [ManuscriptProperty("Legend layout mode", Default = LegendLayoutMode.MultipleColumns)]
        public LegendLayoutMode LayoutMode
        {
            get { return m_layoutMode; }
            set { UpdateProperty(ref m_layoutMode, value); }
        }

        [ManuscriptProperty("Legend left position", Default = 0.0)]
        public double Left
        {
            get { return m_left; }
            set { UpdateProperty(ref m_left, value); }
        }

        [ManuscriptProperty("Legend right position", Default = 0.5)]
        public double Right
        {
            get { return m_right; }
            set { UpdateProperty(ref m_right, value); }
        }

        [ManuscriptProperty("Legend top position", Default = 0.0)]
        public double Top
        {
            get { return m_top; }
            set { UpdateProperty(ref m_top, value); }
        }

        [ManuscriptProperty("Legend bottom position", Default = 0.5)]
        public double Bottom
        {
            get { return m_bottom; }
            set { UpdateProperty(ref m_bottom, value); }
        }

        [ManuscriptProperty("Legend margin", Default = 4.0)]
        public double Margin
        {
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value); }
        }

        [ManuscriptProperty("Legend item spacing", Default = 4.0)]
        public double Spacing
        {
            get { return m_spacing; }
            set { UpdateProperty(ref m_spacing, value); }
        }

        [ManuscriptProperty("Legend horizontal fit", Default = false)]
        public bool HorizontalFit
        {
            get { return m_horizontalFit; }
            set { UpdateProperty(ref m_horizontalFit, value); }
        }

        [ManuscriptProperty("Legend vertical fit", Default = true)]
        public bool VerticalFit
        {
            get { return m_verticalFit; }
            set { UpdateProperty(ref m_verticalFit, value); }
        }

        [ManuscriptProperty("Legend alignment", Default = HorizontalAlignment.Stretch)]
        public HorizontalAlignment Alignment
        {
            get { return m_alignment; }
            set { UpdateProperty(ref m_alignment, value); }
        }

        /// <summary>
        /// Starts false; the flag is only stored here, and no ordering is applied in this class.
        /// </summary>
        [ManuscriptProperty("Show legend items in reverse order", Default = false)]
        public bool IsReversed
        {
            get { return m_isReversed; }
            set { UpdateProperty(ref m_isReversed, value); }
        }

        [ManuscriptProperty("Distance", Default = 10.0)]
        public double Distance
        {
            get { return m_distance; }
            set { UpdateProperty(ref m_distance, value); }
        }

        /// <summary>
        /// Backing fields for ActualShowLegend, ExpressionContext and Background; none has an
        /// initializer, so they start at false, null and GradientColor's default.
        /// </summary>
        private bool m_actualShowLegend;
        private IExpressionContext m_expressionContext;
        private GradientColor m_background;
    }
}
