/*
 * Holds the appearance settings shared by chart value labels, together with an observable
 * collection of per-label settings. Each scalar property keeps its value in a field and sets it
 * through UpdateProperty, with a ManuscriptProperty attribute giving a description and a default.
 * Unlike the axis label properties, there are no companion Source properties, font Field names or
 * IsStyle flags. The Background gradient is mirrored to the read-only BackgroundColor through the
 * same ManuscriptPropertyMirror arguments as the axis label's.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public class ChartLabelProperties : PropertyChangedBase
    {
        /// <summary>
        /// The collection must be created here because Labels is get-only. It is never replaced
        /// after construction, so items are added and removed on this one instance, and anything
        /// holding a reference to it keeps seeing the current items.
        /// </summary>
        public ChartLabelProperties()
        {
            this.Labels = new ObservableCollection<ValueLabelProperties>();
        }

        /// <summary>
        /// Starts empty; ManuscriptChannelsProperty marks it apart from the scalar
        /// ManuscriptProperty settings below.
        /// </summary>
        [ManuscriptChannelsProperty()]
        public ObservableCollection<ValueLabelProperties> Labels { get; }

        /// <summary>
        /// Alpha 0x40 is 64 of 255, about 25% opacity, over C0C0C0. The same color is used for
        /// m_backgroundColor and for both "#40C0C0C0" Default strings, so the mirrored pair starts
        /// in agreement.
        /// </summary>
        private GradientColor m_background = new GradientColor(
            Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0));
        private Color m_backgroundColor = Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0);
        private Color m_textColor = Colors.Black;
        private FontFamily m_fontFamily;
        private double m_fontSize = 12.0;
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontWeight m_fontWeight = FontWeights.Normal;
        private FontStretch m_fontStretch = FontStretches.Normal;
        private FontUnit m_selectedFontUnit;
        /// <summary>
        /// Gray border, 1 unit wide, matching the Default values on BorderColor and BorderWidth.
        /// </summary>
        private Color m_borderColor = Colors.Gray;
        private double m_borderWidth = 1;
        /// <summary>
        /// Starts false, matching BorderRounding's Default = false, whereas the axis label border
        /// starts rounded.
        /// </summary>
        private bool m_borderRounding;
        private double m_margin = 2;
        /// <summary>
        /// Starts at -25, the same as VerticalOffset's Default, while the horizontal offset starts
        /// at 0. Neither setter checks the range, so any double, negative or not, is stored.
        /// </summary>
        private double m_verticalOffset = -25;
        private double m_horizontalOffset;
        /// <summary>
        /// Starts at the enum's zero value; its attribute declares GraphStyleSource.Category as the
        /// default.
        /// </summary>
        private GraphStyleSource m_styleSource;
        /// <summary>
        /// Labels are shown by default, and ShowLabels declares Default = true to match.
        /// </summary>
        private bool m_showLabels = true;
        /// <summary>
        /// Both anchors start at 0.5, matching their Default attributes; the setters store any
        /// double without clamping.
        /// </summary>
        private double m_horizontalRelativeAnchor = 0.5;
        private double m_verticalRelativeAnchor = 0.5;

        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#40C0C0C0")]
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get
            {
                return m_background;
            }
            set
            {
                UpdateProperty(ref m_background, value);
            }
        }

        [ManuscriptProperty("Chart label background color", Default = "#40C0C0C0", ReadOnly = true)]
        public Color BackgroundColor
        {
            get
            {
                return m_backgroundColor;
            }
            set
            {
                UpdateProperty(ref m_backgroundColor, value);
            }
        }

        [ManuscriptProperty("Chart label text color", Default = "Black")]
        public Color TextColor
        {
            get
            {
                return m_textColor;
            }
            set
            {
                UpdateProperty(ref m_textColor, value);
            }
        }

        /// <summary>
        /// FontFamily declares no Default, and its field starts null.
        /// </summary>
        [ManuscriptProperty("Chart label font family")]
        public FontFamily FontFamily
        {
            get
            {
                return m_fontFamily;
            }
            set
            {
                UpdateProperty(ref m_fontFamily, value);
            }
        }

        [ManuscriptProperty("Chart label font size", Default = "12")]
        public double FontSize
        {
            get
            {
                return m_fontSize;
            }
            set
            {
                UpdateProperty(ref m_fontSize, value);
            }
        }

        /// <summary>
        /// No Default string is given for font style, weight or stretch beyond "Normal", and these
        /// three fields all start at their Normal values to match.
        /// </summary>
        [ManuscriptProperty("Font unit", Default = FontUnit.Absolute)]
        public FontUnit SelectedFontUnit
        {
            get
            {
                return m_selectedFontUnit;
            }
            set
            {
                UpdateProperty(ref m_selectedFontUnit, value);
            }
        }

        [ManuscriptProperty("Chart label font style", Default = "Normal")]
        public FontStyle FontStyle
        {
            get
            {
                return m_fontStyle;
            }
            set
            {
                UpdateProperty(ref m_fontStyle, value);
            }
        }

        [ManuscriptProperty("Chart label font weight", Default = "Normal")]
        public FontWeight FontWeight
        {
            get
            {
                return m_fontWeight;
            }
            set
            {
                UpdateProperty(ref m_fontWeight, value);
            }
        }

        [ManuscriptProperty("Chart label font stretch", Default = "Normal")]
        public FontStretch FontStretch
        {
            get
            {
                return m_fontStretch;
            }
            set
            {
                UpdateProperty(ref m_fontStretch, value);
            }
        }

        [ManuscriptProperty("Chart label border color", Default = "Gray")]
        public Color BorderColor
        {
            get
            {
                return m_borderColor;
            }
            set
            {
                UpdateProperty(ref m_borderColor, value);
            }
        }

        [ManuscriptProperty("Chart label border width", Default = 1.0)]
        public double BorderWidth
        {
            get
            {
                return m_borderWidth;
            }
            set
            {
                UpdateProperty(ref m_borderWidth, value);
            }
        }

        [ManuscriptProperty("Rounded corners on chart label border", Default = false)]
        public bool BorderRounding
        {
            get
            {
                return m_borderRounding;
            }
            set
            {
                UpdateProperty(ref m_borderRounding, value);
            }
        }

        [ManuscriptProperty("Chart label margin", Default = 2.0)]
        public double Margin
        {
            get
            {
                return m_margin;
            }
            set
            {
                UpdateProperty(ref m_margin, value);
            }
        }

        [ManuscriptProperty("Chart label vertical offset", Default = -25)]
        public double VerticalOffset
        {
            get
            {
                return m_verticalOffset;
            }
            set
            {
                UpdateProperty(ref m_verticalOffset, value);
            }
        }

        [ManuscriptProperty("Chart label horizontal offset", Default = 0)]
        public double HorizontalOffset
        {
            get
            {
                return m_horizontalOffset;
            }
            set
            {
                UpdateProperty(ref m_horizontalOffset, value);
            }
        }

        [ManuscriptProperty("Legend label horizontal anchor", Default = 0.5)]
        public double HorizontalRelativeAnchor
        {
            get
            {
                return m_horizontalRelativeAnchor;
            }
            set
            {
                UpdateProperty(ref m_horizontalRelativeAnchor, value);
            }
        }

        [ManuscriptProperty("Legend label vertical anchor", Default = 0.5)]
        public double VerticalRelativeAnchor
        {
            get
            {
                return m_verticalRelativeAnchor;
            }
            set
            {
                UpdateProperty(ref m_verticalRelativeAnchor, value);
            }
        }

        [ManuscriptProperty("Chart label style source", Default = GraphStyleSource.Category)]
        public GraphStyleSource StyleSource
        {
            get
            {
                return m_styleSource;
            }
            set
            {
                UpdateProperty(ref m_styleSource, value);
            }
        }

        [ManuscriptProperty("Show labels", Default = true)]
        public bool ShowLabels
        {
            get
            {
                return m_showLabels;
            }
            set
            {
                UpdateProperty(ref m_showLabels, value);
            }
        }
    }
}
