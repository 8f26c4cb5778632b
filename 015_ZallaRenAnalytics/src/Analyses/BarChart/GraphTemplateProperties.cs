/*
 * Supplies per-series chart styling for one template slot, identified by the integer index given
 * at construction. Each of the seventeen properties is a plain backing field set through the base
 * UpdateProperty helper. The fields start at their type defaults, and the index-dependent starting
 * values are computed on demand by GetDefaultValue. HasDefaultValue and GetDefaultValue form the
 * IPropertyDefault pair: the first names the properties that have a default, and the second works
 * each one out from the index. Colors cycle every eight slots, marker styles every six, and line
 * widths step up every sixteen.
 */
using System;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class GraphTemplateProperties : PropertyChangedBase, IPropertyDefault, IGraphTemplate
    {
        /// <summary>
        /// Seven fixed palette colors, parsed once when the type is first used; GetTemplateColor
        /// picks one of them by index, so the order of these fields decides which slot gets which
        /// color.
        /// </summary>
        private static readonly Color TemplateColor1 = (Color) ColorConverter.ConvertFromString("#FFBB272E");
        private static readonly Color TemplateColor2 = (Color) ColorConverter.ConvertFromString("#FF2769BB");
        private static readonly Color TemplateColor3 = (Color) ColorConverter.ConvertFromString("#FFAfBB27");
        private static readonly Color TemplateColor4 = (Color) ColorConverter.ConvertFromString("#FFBB7927");
        private static readonly Color TemplateColor5 = (Color) ColorConverter.ConvertFromString("#FF3E27BB");
        private static readonly Color TemplateColor6 = (Color) ColorConverter.ConvertFromString("#FF27BB5B");
        private static readonly Color TemplateColor7 = (Color) ColorConverter.ConvertFromString("#FF9627BB");
        /// <summary>
        /// Subtracted from a color to fade it. WPF Color subtraction works per channel, so removing
        /// this lowers alpha by roughly half: an opaque 255 ends near 127. Red, green and blue stay
        /// unchanged, since their subtrahends are zero.
        /// </summary>
        private static readonly Color HalfTransparent = Color.FromArgb(128, 0, 0, 0);

        /// <summary>
        /// Slot number that every computed default derives from; it is readonly, so a slot's
        /// palette position cannot change after construction.
        /// </summary>
        private readonly int m_index;
        private double m_height;
        private Color m_color;
        private Color m_borderColor;
        private double m_lineWidth;
        private double m_borderWidth;
        private LineDashStyle m_lineDashStyle;
        private MarkerStyle m_markerStyle;
        private Color m_markerColor;
        private double m_markerSize;
        private Color m_forecastColor;
        private Color m_forecastBorderColor;
        private double m_forecastLineWidth;
        private double m_forecastBorderWidth;
        private LineDashStyle m_forecastLineDashStyle;
        private double m_forecastMarkerSize;
        private Color m_forecastMarkerColor;
        private MarkerStyle m_forecastMarkerStyle;

        public GraphTemplateProperties(int index)
        {
            m_index = index;
        }

        /// <summary>
        /// Height is the only property here not flagged IsStyle, and its default is a constant 20.0
        /// whatever the index.
        /// </summary>
        [ManuscriptProperty("Graph template height")]
        public double Height
        {
            get { return m_height; }
            set { UpdateProperty(ref m_height, value); }
        }

        [ManuscriptProperty("Graph template color", IsStyle = true)]
        public Color Color
        {
            get { return m_color; }
            set { UpdateProperty(ref m_color, value); }
        }

        [ManuscriptProperty("Graph template border color", IsStyle = true)]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value); }
        }

        [ManuscriptProperty("Graph template line width", IsStyle = true)]
        public double LineWidth
        {
            get { return m_lineWidth; }
            set { UpdateProperty(ref m_lineWidth, value); }
        }

        [ManuscriptProperty("Graph template border width", IsStyle = true)]
        public double BorderWidth
        {
            get { return m_borderWidth; }
            set { UpdateProperty(ref m_borderWidth, value); }
        }

        [ManuscriptProperty("Graph template line dash style", IsStyle = true)]
        public LineDashStyle LineDashStyle
        {
            get { return m_lineDashStyle; }
            set { UpdateProperty(ref m_lineDashStyle, value); }
        }

        [ManuscriptProperty("Graph template marker style", IsStyle = true)]
        public MarkerStyle MarkerStyle
        {
            get { return m_markerStyle; }
            set { UpdateProperty(ref m_markerStyle, value); }
        }

        [ManuscriptProperty("Graph template marker color", IsStyle = true)]
        public Color MarkerColor
        {
            get { return m_markerColor; }
            set { UpdateProperty(ref m_markerColor, value); }
        }

        [ManuscriptProperty("Graph template marker size", IsStyle = true)]
        public double MarkerSize
        {
            get { return m_markerSize; }
            set { UpdateProperty(ref m_markerSize, value); }
        }

        /// <summary>
        /// The Forecast properties mirror the plain ones one for one; their defaults differ only in
        /// that the fill and marker colors are faded by HalfTransparent.
        /// </summary>
        [ManuscriptProperty("Graph template forecast color", IsStyle = true)]
        public Color ForecastColor
        {
            get { return m_forecastColor; }
            set { UpdateProperty(ref m_forecastColor, value); }
        }

        [ManuscriptProperty("Graph template forecast border color", IsStyle = true)]
        public Color ForecastBorderColor
        {
            get { return m_forecastBorderColor; }
            set { UpdateProperty(ref m_forecastBorderColor, value); }
        }

        [ManuscriptProperty("Graph template forecast line width", IsStyle = true)]
        public double ForecastLineWidth
        {
            get { return m_forecastLineWidth; }
            set { UpdateProperty(ref m_forecastLineWidth, value); }
        }

        [ManuscriptProperty("Graph template forecast border width", IsStyle = true)]
        public double ForecastBorderWidth
        {
            get { return m_forecastBorderWidth; }
            set { UpdateProperty(ref m_forecastBorderWidth, value); }
        }

        [ManuscriptProperty("Graph template forecast line dash style", IsStyle = true)]
        public LineDashStyle ForecastLineDashStyle
        {
            get { return m_forecastLineDashStyle; }
            set { UpdateProperty(ref m_forecastLineDashStyle, value); }
        }

        [ManuscriptProperty("Graph template forecast marker style", IsStyle = true)]
        public MarkerStyle ForecastMarkerStyle
        {
            get { return m_forecastMarkerStyle; }
            set { UpdateProperty(ref m_forecastMarkerStyle, value); }
        }

        [ManuscriptProperty("Graph template forecast marker color", IsStyle = true)]
        public Color ForecastMarkerColor
        {
            get { return m_forecastMarkerColor; }
            set { UpdateProperty(ref m_forecastMarkerColor, value); }
        }

        [ManuscriptProperty("Graph template forecast marker size", IsStyle = true)]
        public double ForecastMarkerSize
        {
            get { return m_forecastMarkerSize; }
            set { UpdateProperty(ref m_forecastMarkerSize, value); }
        }

        /// <summary>
        /// Answers true for exactly the seventeen names GetDefaultValue handles and false
        /// otherwise. Matching is by exact, case-sensitive string, so a renamed property must be
        /// changed in both switches, or GetDefaultValue would throw for a name reported here.
        /// </summary>
        public bool HasDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case "Height":
                case "Color":
                case "BorderColor":
                case "LineWidth":
                case "BorderWidth":
                case "LineDashStyle":
                case "MarkerStyle":
                case "MarkerColor":
                case "MarkerSize":
                case "ForecastColor":
                case "ForecastBorderColor":
                case "ForecastLineWidth":
                case "ForecastBorderWidth":
                case "ForecastLineDashStyle":
                case "ForecastMarkerStyle":
                case "ForecastMarkerColor":
                case "ForecastMarkerSize":
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Computes the default afresh on every call rather than caching it; colors, marker styles
        /// and line widths depend on m_index, and the rest are constants.
        /// </summary>
        public object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case "Height": return 20.0;

                case "Color": return GetTemplateColor();
                // For slot 1 this yields TemplateColor2 with its alpha cut to about half, a faded
                // form of the same color channels.
                case "ForecastColor": return GetTemplateColor() - HalfTransparent;

                // Both border colors default to black faded by HalfTransparent, paired with a
                // default border width of 0.0.
                case "BorderColor": return Colors.Black - HalfTransparent;
                case "ForecastBorderColor": return Colors.Black - HalfTransparent;

                // Integer division steps the width every sixteen slots: indices 0 to 15 give 2.0,
                // 16 to 31 give 4.0, and index 40 gives (2 + 1) * 2 = 6.0.
                case "LineWidth": return ((m_index / 16) + 1) * 2.0;
                case "ForecastLineWidth": return ((m_index / 16) + 1) * 2.0;

                case "BorderWidth": return 0.0;
                case "ForecastBorderWidth": return 0.0;

                case "LineDashStyle": return LineDashStyle.Solid;
                case "ForecastLineDashStyle": return LineDashStyle.Solid;

                case "MarkerStyle": return GetTemplateMarkerStyle();
                case "ForecastMarkerStyle": return GetTemplateMarkerStyle();

                case "MarkerColor": return GetTemplateColor();
                case "ForecastMarkerColor": return GetTemplateColor() - HalfTransparent;

                case "MarkerSize": return 8.0;
                case "ForecastMarkerSize": return 8.0;
                default:
                    // Any name outside the seventeen throws rather than returning null, so
                    // checking HasDefaultValue first avoids the exception.
                    throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "No default.");
            }
        }

        /// <summary>
        /// Maps the slot onto the palette by m_index modulo 8: index 9 leaves remainder 1 and gives
        /// TemplateColor2, and index 14 leaves 6 and gives TemplateColor7.
        /// </summary>
        private Color GetTemplateColor()
        {
            switch (m_index%8)
            {
                case 0: return TemplateColor1;
                case 1: return TemplateColor2;
                case 2: return TemplateColor3;
                case 3: return TemplateColor4;
                case 4: return TemplateColor5;
                case 5: return TemplateColor6;
                case 6: return TemplateColor7;
            }

            // Reached for remainder 7, because the palette has only seven entries, and for a
            // negative index, whose remainder is negative; every eighth slot therefore defaults to
            // black.
            return Colors.Black;
        }

        /// <summary>
        /// Casts m_index modulo 6 straight to MarkerStyle without a range check, so styles repeat
        /// with period six: index 7 gives underlying value 1, the same as slot 1.
        /// </summary>
        private MarkerStyle GetTemplateMarkerStyle()
        {
            return (MarkerStyle) (m_index%6);
        }
    }
}
