/*
 * Holds the styling settings of one bar chart channel's glyph as bindable properties: a fill
 * color, border color and width, line width and dash style, and marker style, color and size. Each
 * of these is declared twice, once for regular values and once with a Forecast prefix. Every
 * setter passes its backing field by reference to the inherited UpdateProperty, so all change
 * handling sits in ChannelPropertiesBase and this class adds no logic of its own. The
 * ManuscriptProperty attributes carry display names and defaults, and several settings are paired
 * with a UseCustom boolean marked IsPinning that is declared beside the value it names.
 */
using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.BarChart
{
    using System.Windows.Media;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.DataSeries;
    using ZallaRen.Common.Entities;

    /// <summary>
    /// One instance describes a single channel, and GlyphsProperties keeps a collection of them.
    /// The attribute defaults are not field initializers, and nothing in this class applies them. A
    /// new instance therefore starts with false, 0.0, the all-zero default(Color) and the zero
    /// value of each enum.
    /// </summary>
    public class GlyphProperties : ChannelPropertiesBase
    {
        #region glyphs

        /// <summary>
        /// Backing field for PointInTime. Its attribute is the only one in this class that sets
        /// PersistOnlyWhenOtherChanges, and it gives an empty-string default.
        /// </summary>
        private PointInTime m_pointInTime;

        [ManuscriptProperty("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
        public PointInTime PointInTime
        {
            get { return this.m_pointInTime; }
            // Assigning through UpdateProperty rather than writing the field directly keeps this
            // property on the same change path as every other setter in the class.
            set { this.UpdateProperty(ref this.m_pointInTime, value); }
        }

        #endregion glyphs
        /// <summary>
        /// Fields for the regular, non-forecast values, each UseCustom flag declared next to the
        /// value it names. LineWidth, LineDashStyle and MarkerSize have no such flag, while
        /// BorderWidth does.
        /// </summary>
        private bool m_useCustomColor;
        private Color m_color;

        private bool m_useCustomBorderColor;
        private Color m_borderColor;

        private double m_lineWidth;
        private bool m_useCustomBorderWidth;
        private double m_borderWidth;
        private LineDashStyle m_lineDashStyle;

        private bool m_useCustomMarkerStyle;
        private MarkerStyle m_markerStyle;
        private double m_markerSize;
        private bool m_useCustomMarkerColor;
        private Color m_markerColor;

        /// <summary>
        /// The forecast fields mirror the regular set one for one. Their attribute defaults are the
        /// same: DarkRed fill and marker, Black border, line width 2.0, border width 0.0, Solid
        /// dash, and a Square marker of size 8.0. Changing a regular default without its forecast
        /// twin makes the two sets drift apart.
        /// </summary>
        private bool m_useCustomForecastColor;
        private Color m_forecastColor;

        private bool m_useCustomForecastBorderColor;
        private Color m_forecastBorderColor;

        private double m_forecastLineWidth;
        private bool m_useCustomForecastBorderWidth;
        private double m_forecastBorderWidth;
        private LineDashStyle m_forecastLineDashStyle;

        private bool m_useCustomForecastMarkerColor;
        private Color m_forecastMarkerColor;

        private bool m_useCustomForecastMarkerStyle;
        private MarkerStyle m_forecastMarkerStyle;
        private double m_forecastMarkerSize;

        #region image graph properties

        /// <summary>
        /// Only the UseCustom flags in this class set IsPinning, and each of them also states
        /// Default=false explicitly.
        /// </summary>
        [ManuscriptProperty("Use custom color", Default=false, IsPinning=true)]
        public bool UseCustomColor
        {
            get { return this.m_useCustomColor; }
            set { this.UpdateProperty(ref this.m_useCustomColor, value); }
        }

        [ManuscriptProperty("Graph foreground color", Default = "DarkRed")]
        public Color Color
        {
            get { return this.m_color; }
            set { this.UpdateProperty(ref this.m_color, value); }
        }

        [ManuscriptProperty("Use custom border color", Default = false, IsPinning = true)]
        public bool UseCustomBorderColor
        {
            get { return this.m_useCustomBorderColor; }
            set { this.UpdateProperty(ref this.m_useCustomBorderColor, value); }
        }

        [ManuscriptProperty("Graph border color", Default = "Black")]
        public Color BorderColor
        {
            get { return this.m_borderColor; }
            set { this.UpdateProperty(ref this.m_borderColor, value); }
        }

        /// <summary>
        /// Line width has no UseCustom flag, so nothing here marks it as overridden. A freshly
        /// constructed instance holds 0.0 even though the attribute Default is 2.0.
        /// </summary>
        [ManuscriptProperty("Line width", Default = 2.0)]
        public double LineWidth
        {
            get { return this.m_lineWidth; }
            set { this.UpdateProperty(ref this.m_lineWidth, value); }
        }

        [ManuscriptProperty("Use custom border width", Default = false, IsPinning = true)]
        public bool UseCustomBorderWidth
        {
            get { return this.m_useCustomBorderWidth; }
            set { this.UpdateProperty(ref this.m_useCustomBorderWidth, value); }
        }

        /// <summary>
        /// The attribute default of 0.0 equals the field's own starting value. Turning
        /// UseCustomBorderWidth on without setting a width therefore leaves the stored width at
        /// 0.0.
        /// </summary>
        [ManuscriptProperty("Border width", Default = 0.0)]
        public double BorderWidth
        {
            get { return this.m_borderWidth; }
            set { this.UpdateProperty(ref this.m_borderWidth, value); }
        }

        [ManuscriptProperty("Line style", Default = LineDashStyle.Solid)]
        public LineDashStyle LineDashStyle
        {
            get { return this.m_lineDashStyle; }
            set { this.UpdateProperty(ref this.m_lineDashStyle, value); }
        }

        [ManuscriptProperty("Use custom marker style", Default = false, IsPinning = true)]
        public bool UseCustomMarkerStyle
        {
            get { return this.m_useCustomMarkerStyle; }
            set { this.UpdateProperty(ref this.m_useCustomMarkerStyle, value); }
        }

        [ManuscriptProperty("Graph marker style", Default = MarkerStyle.Square)]
        public MarkerStyle MarkerStyle
        {
            get { return this.m_markerStyle; }
            set { this.UpdateProperty(ref this.m_markerStyle, value); }
        }

        [ManuscriptProperty("Use custom marker color", Default = false, IsPinning = true)]
        public bool UseCustomMarkerColor
        {
            get { return this.m_useCustomMarkerColor; }
            set { this.UpdateProperty(ref this.m_useCustomMarkerColor, value); }
        }

        [ManuscriptProperty("Graph marker color", Default = "DarkRed")]
        public Color MarkerColor
        {
            get { return this.m_markerColor; }
            set { this.UpdateProperty(ref this.m_markerColor, value); }
        }

        /// <summary>
        /// The attribute declares 8.0, but the field begins at 0.0 on construction.
        /// </summary>
        [ManuscriptProperty("Graph marker size", Default = 8.0)]
        public double MarkerSize
        {
            get { return this.m_markerSize; }
            set { this.UpdateProperty(ref this.m_markerSize, value); }
        }

        [ManuscriptProperty("Use custom forecast color", Default = false, IsPinning = true)]
        public bool UseCustomForecastColor
        {
            get { return this.m_useCustomForecastColor; }
            set { this.UpdateProperty(ref this.m_useCustomForecastColor, value); }
        }

        [ManuscriptProperty("Graph forecast foreground color", Default = "DarkRed")]
        public Color ForecastColor
        {
            get { return this.m_forecastColor; }
            set { this.UpdateProperty(ref this.m_forecastColor, value); }
        }

        [ManuscriptProperty("Use custom forecast border color", Default = false, IsPinning = true)]
        public bool UseCustomForecastBorderColor
        {
            get { return this.m_useCustomForecastBorderColor; }
            set { this.UpdateProperty(ref this.m_useCustomForecastBorderColor, value); }
        }

        [ManuscriptProperty("Graph forecast border color", Default = "Black")]
        public Color ForecastBorderColor
        {
            get { return this.m_forecastBorderColor; }
            set { this.UpdateProperty(ref this.m_forecastBorderColor, value); }
        }

        [ManuscriptProperty("Forecast line width", Default = 2.0)]
        public double ForecastLineWidth
        {
            get { return this.m_forecastLineWidth; }
            set { this.UpdateProperty(ref this.m_forecastLineWidth, value); }
        }

        [ManuscriptProperty("Use custom forecast border width", Default = false, IsPinning = true)]
        public bool UseCustomForecastBorderWidth
        {
            get { return this.m_useCustomForecastBorderWidth; }
            set { this.UpdateProperty(ref this.m_useCustomForecastBorderWidth, value); }
        }

        [ManuscriptProperty("Forecast border width", Default = 0.0)]
        public double ForecastBorderWidth
        {
            get { return this.m_forecastBorderWidth; }
            set { this.UpdateProperty(ref this.m_forecastBorderWidth, value); }
        }

        [ManuscriptProperty("Forecast line style", Default = LineDashStyle.Solid)]
        public LineDashStyle ForecastLineDashStyle
        {
            get { return this.m_forecastLineDashStyle; }
            set { this.UpdateProperty(ref this.m_forecastLineDashStyle, value); }
        }

        [ManuscriptProperty("Use custom forecast marker style", Default = false, IsPinning = true)]
        public bool UseCustomForecastMarkerStyle
        {
            get { return this.m_useCustomForecastMarkerStyle; }
            set { this.UpdateProperty(ref this.m_useCustomForecastMarkerStyle, value); }
        }

        [ManuscriptProperty("Graph forecast marker style", Default = MarkerStyle.Square)]
        public MarkerStyle ForecastMarkerStyle
        {
            get { return this.m_forecastMarkerStyle; }
            set { this.UpdateProperty(ref this.m_forecastMarkerStyle, value); }
        }

        [ManuscriptProperty("Use custom forecast marker color", Default = false, IsPinning = true)]
        public bool UseCustomForecastMarkerColor
        {
            get { return this.m_useCustomForecastMarkerColor; }
            set { this.UpdateProperty(ref this.m_useCustomForecastMarkerColor, value); }
        }

        [ManuscriptProperty("Graph forecast marker color", Default = "DarkRed")]
        public Color ForecastMarkerColor
        {
            get { return this.m_forecastMarkerColor; }
            set { this.UpdateProperty(ref this.m_forecastMarkerColor, value); }
        }

        /// <summary>
        /// The last forecast setting mirrors MarkerSize and, like it, has no UseCustom flag.
        /// </summary>
        [ManuscriptProperty("Graph forecast marker size", Default = 8.0)]
        public double ForecastMarkerSize
        {
            get { return this.m_forecastMarkerSize; }
            set { this.UpdateProperty(ref this.m_forecastMarkerSize, value); }
        }
        #endregion image graph properties
    }
}
