/*
 * Holds the shared appearance settings for a chart ornament: background, text color, font, border,
 * margin, alignment and arrow style. Each setting is a private field with a starting value plus a
 * public property whose setter calls UpdateProperty from PropertyChangedBase with the property's
 * name, so each change raises a notification. ManuscriptProperty attributes give the properties
 * descriptions and, for most, defaults. TemplateObservationLabelProperties inherits this whole
 * set. The background appears twice, as the GradientColor Background and the flat BackgroundColor,
 * and the two are linked through the mirror attribute on Background.
 */
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;


namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class TemplateOrnamentProperties : PropertyChangedBase
    {
        /// <summary>
        /// Built from the same alpha-12 black as m_backgroundColor below, so the gradient and the
        /// flat color agree before anything is assigned.
        /// </summary>
        private GradientColor m_background =
            new GradientColor(Color.FromArgb(12, 0, 0, 0));


        private Color m_backgroundColor = 
            Color.FromArgb(12, 0, 0, 0);

        private Color m_textColor = 
            Colors.Black;

        /// <summary>
        /// No initializer and no attribute default, so FontFamily returns null until something
        /// assigns it.
        /// </summary>
        private FontFamily m_fontFamily;

        private double m_fontSize = 12;

        /// <summary>
        /// Style, weight and stretch all start at the WPF Normal values, which is why their
        /// attributes carry no explicit default.
        /// </summary>
        private FontStyle m_fontStyle =
            System.Windows.FontStyles.Normal;

        private FontWeight m_fontWeight =
            System.Windows.FontWeights.Normal;

        private FontStretch m_fontStretch =
            System.Windows.FontStretches.Normal;

        private Color m_borderColor = 
            Colors.LightBlue;

        private double m_borderWidth = 1;

        /// <summary>
        /// Rounded corners are on from the start, matching Default = true on BorderRounding.
        /// </summary>
        private bool m_borderRounding = 
            true;

        /// <summary>
        /// Horizontal and vertical alignment use the same ContentAlignment enum, and both start at
        /// CenterMiddle.
        /// </summary>
        private ContentAlignment m_horizontalAlignment = 
            ContentAlignment.CenterMiddle;

        private ContentAlignment m_verticalAlignment =
            ContentAlignment.CenterMiddle;

        private double m_margin = 
            2;

        /// <summary>
        /// The mirror attribute refers to members by plain strings: "StartColor", "BackgroundColor"
        /// and "ApplyLegacy". BackgroundColor is the property below, and renaming it is not caught
        /// by the compiler. TreatAsValueType marks the nested GradientColor for the manuscript
        /// attribute handling.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true)]
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor",
          TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get
            {
                return m_background;
            }
            set
            {
                UpdateProperty(ref m_background, value, "Background");
            }
        }

        /// <summary>
        /// ReadOnly=true exists only in the attribute metadata. The C# setter stays public and
        /// still raises "BackgroundColor" through UpdateProperty.
        /// </summary>
        [ManuscriptProperty("Ornament background color", 
            Default = "#0C000000", ReadOnly=true)]
        public Color BackgroundColor
        {
            get
            {
                return m_backgroundColor;
            }
            set
            {
                UpdateProperty(ref m_backgroundColor, value, "BackgroundColor");
            }
        }

        [ManuscriptProperty("Ornament text color", Default = "Black")]
        public Color TextColor
        {
            get
            {
                return m_textColor;
            }
            set
            {
                UpdateProperty(ref m_textColor, value, "TextColor");
            }
        }

        [ManuscriptProperty("Ornament font family")]
        public FontFamily FontFamily
        {
            get
            {
                return m_fontFamily;
            }
            set
            {
                UpdateProperty(ref m_fontFamily, value, "FontFamily");
            }
        }

        [ManuscriptProperty("Ornament font size", Default = "12")]
        public double FontSize
        {
            get
            {
                return m_fontSize;
            }
            set
            {
                UpdateProperty(ref m_fontSize, value, "FontSize");
            }
        }

        [ManuscriptProperty("Ornament font style")]
        public FontStyle FontStyle
        {
            get
            {
                return m_fontStyle;
            }
            set
            {
                UpdateProperty(ref m_fontStyle, value, "FontStyle");
            }
        }

        [ManuscriptProperty("Ornament font weight")]
        public FontWeight FontWeight
        {
            get
            {
                return m_fontWeight;
            }
            set
            {
                UpdateProperty(ref m_fontWeight, value, "FontWeight");
            }
        }

        [ManuscriptProperty("Ornament font stretch")]
        public FontStretch FontStretch
        {
            get
            {
                return m_fontStretch;
            }
            set
            {
                UpdateProperty(ref m_fontStretch, value, "FontStretch");
            }
        }

        [ManuscriptProperty("Ornament border color", Default = "LightBlue")]
        public Color BorderColor
        {
            get
            {
                return m_borderColor;
            }
            set
            {
                UpdateProperty(ref m_borderColor, value, "BorderColor");
            }
        }

        [ManuscriptProperty("Ornament border width", Default = 1)]
        public double BorderWidth
        {
            get
            {
                return m_borderWidth;
            }
            set
            {
                UpdateProperty(ref m_borderWidth, value, "BorderWidth");
            }
        }

        [ManuscriptProperty("Rounded corners on ornament border", Default = true)]
        public bool BorderRounding
        {
            get
            {
                return m_borderRounding;
            }
            set
            {
                UpdateProperty(ref m_borderRounding, value, "BorderRounding");
            }
        }

        /// <summary>
        /// Space around the ornament. It starts at 2, matching the attribute default.
        /// </summary>
        [ManuscriptProperty("Ornament margin", Default = 2)]
        public double Margin
        {
            get
            {
                return m_margin;
            }
            set
            {
                UpdateProperty(ref m_margin, value, "Margin");
            }
        }

        [ManuscriptProperty("Ornament horizontal alignment", 
            Default = ContentAlignment.CenterMiddle)]
        public ContentAlignment HorizontalAlignment
        {
            get
            {
                return m_horizontalAlignment;
            }
            set
            {
                UpdateProperty(ref m_horizontalAlignment, value, "HorizontalAlignment");
            }
        }

        [ManuscriptProperty("Ornament vertical alignment", 
            Default = ContentAlignment.CenterMiddle)]
        public ContentAlignment VerticalAlignment
        {
            get
            {
                return m_verticalAlignment;
            }
            set
            {
                UpdateProperty(ref m_verticalAlignment, value, "VerticalAlignment");
            }
        }


        /// <summary>
        /// No initializer, so the arrow style starts at the enum's default value until it is set.
        /// </summary>
        private ArrowStyle m_arrowStyle;

        [ManuscriptProperty("Ornament arrow style", Default = ArrowStyle.Arrow)]
        public ArrowStyle ArrowStyle
        {
            get
            {
                return m_arrowStyle;
            }
            set
            {
                UpdateProperty(ref m_arrowStyle, value, "ArrowStyle");
            }
        }
    }
}
