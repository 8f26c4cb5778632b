/*
 * Holds the settings of a time chart's calendar axis: fonts and colors, title mode and text, the
 * display range ends and end margin, label and step options, tick mode, spacing, and the nested
 * axis title and grid line settings. Each property keeps a private field, and its setter calls
 * UpdateProperty from PropertyChangedBase with the property's name, so listeners hear of every
 * change. Most properties carry a ManuscriptProperty or ManuscriptNestedProperty attribute with a
 * description and usually a default. DocumentFrequency, ExpressionContext and Title carry
 * PresentationProperty instead. No setter here checks its value before passing it on.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class TimeAxisProperties : PropertyChangedBase
    {

        /// <summary>
        /// Null until assigned; the FontFamily attribute gives no default.
        /// </summary>
        private FontFamily m_fontFamily;

        private double m_fontSize = 12;

        private FontStyle m_fontStyle = FontStyles.Normal;

        private FontWeight m_fontWeight = FontWeights.Normal;

        /// <summary>
        /// Medium here, where the ornament settings use Normal. WPF defines FontStretches.Medium as
        /// the same stretch as Normal, so the two render alike.
        /// </summary>
        private FontStretch m_fontStretch = FontStretches.Medium;

        private Color m_textColor = Colors.Black;

        private Color m_tickMarkColor = Colors.Black;
 
        /// <summary>
        /// Both range ends start as PointInTime.Empty, and their attributes give the default as an
        /// empty string.
        /// </summary>
        private PointInTime m_displayRangeStart = PointInTime.Empty;

        private PointInTime m_displayRangeEnd = PointInTime.Empty;

        /// <summary>
        /// Both shortest flags start false, as their attribute defaults state.
        /// </summary>
        private bool m_startAtShortest;

        private bool m_endAtShortest;

        private bool m_automaticLabels = true;

        private bool m_includeCentury = true;

        /// <summary>
        /// Together with m_manualStepUnit this gives a starting step of one month. The setter
        /// stores any int, so a length of 0 or a negative one reaches whatever reads
        /// ManualStepLength.
        /// </summary>
        private int m_manualStepLength = 1;

        private TimeAxisManualStepUnit m_manualStepUnit = TimeAxisManualStepUnit.Month;

        /// <summary>
        /// No initializer, so MinimumDetail starts at the enum's default value until it is set.
        /// </summary>
        private TimeAxisMinimumDetail m_minimumDetail;

        private AxisTickMode m_tickMode = AxisTickMode.Outside;

        private bool m_showValueLabels = true;

        private bool m_showLabels = true;

        /// <summary>
        /// No initializer, so TitleMode starts at the enum's default value.
        /// </summary>
        private ChartTitleMode m_titleMode;

        /// <summary>
        /// Starts null, while the CustomTitle attribute lists an empty string as its default.
        /// </summary>
        private string m_customTitle;


        /// <summary>
        /// Spacing and Distance both start at 2, matching their attribute defaults.
        /// </summary>
        private double m_spacing = 2;
        private double m_distance = 2;

        /// <summary>
        /// Carries PresentationProperty rather than ManuscriptProperty, so it has no description or
        /// default. Its field declared below starts at the enum's default value.
        /// </summary>
        [PresentationProperty]
        public SeriesCalendarFrequency DocumentFrequency
        {
            get
            {
                return m_documentFrequency;
            }
            set
            {
                UpdateProperty(ref m_documentFrequency, value, "DocumentFrequency");
            }
        }

        private SeriesCalendarFrequency m_documentFrequency;

        /// <summary>
        /// Also a PresentationProperty; its field is null until a context is assigned from outside.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get
            {
                return m_expressionContext;
            }
            set
            {
                UpdateProperty(ref m_expressionContext, value, "ExpressionContext");
            }
        }

        private IExpressionContext m_expressionContext;

        [ManuscriptProperty("Calendar axis title text", Default = "")]
        public string CustomTitle
        {
            get
            {
                return m_customTitle;
            }
            set
            {
                UpdateProperty(ref m_customTitle, value, "CustomTitle");
            }
        }

        [ManuscriptProperty("Calendar axis title mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TitleMode
        {
            get
            {
                return m_titleMode;
            }
            set
            {
                UpdateProperty(ref m_titleMode, value, "TitleMode");
            }
        }


        /// <summary>
        /// Nested settings object whose field, declared further down, has no initializer, so
        /// AxisTitle is null until assigned. GridLines and MinorGridLines behave the same way.
        /// </summary>
        [ManuscriptNestedProperty]
        public AxisTitleProperties AxisTitle
        {
            get
            {
                return m_axisTitle;
            }
            set
            {
                UpdateProperty(ref m_axisTitle, value, "AxisTitle");
            }
        }



        [ManuscriptProperty("Start of display range", Default = "")]
        public PointInTime DisplayRangeStart
        {
            get
            {
                return m_displayRangeStart;
            }
            set
            {
                UpdateProperty(ref m_displayRangeStart, value, "DisplayRangeStart");
            }
        }

        [ManuscriptProperty("End of display range", Default = "")]
        public PointInTime DisplayRangeEnd
        {
            get
            {
                return m_displayRangeEnd;
            }
            set
            {
                UpdateProperty(ref m_displayRangeEnd, value, "DisplayRangeEnd");
            }
        }

        [ManuscriptProperty("Start at shortest", Default = false)]
        public bool StartAtShortest
        {
            get
            {
                return m_startAtShortest;
            }
            set
            {
                UpdateProperty(ref m_startAtShortest, value, "StartAtShortest");
            }
        }

        [ManuscriptProperty("End at shortest", Default = false)]
        public bool EndAtShortest
        {
            get
            {
                return m_endAtShortest;
            }
            set
            {
                UpdateProperty(ref m_endAtShortest, value, "EndAtShortest");
            }
        }

        [ManuscriptProperty("Axis font family")]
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
        /// <summary>
        /// The attribute writes the default as the string "12", and the field itself starts at the
        /// double 12.
        /// </summary>
        [ManuscriptProperty("Axis font size", Default = "12")]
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

        [ManuscriptProperty("Axis font style")]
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

        [ManuscriptProperty("Axis font weight")]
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

        [ManuscriptProperty("Axis font strech")]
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

        [ManuscriptProperty("Axis text color", Default = "Black")]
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

        [ManuscriptProperty("Tick mark color", Default = "Black")]
        public Color TickMarkColor
        {
            get
            {
                return m_tickMarkColor;
            }
            set
            {
                UpdateProperty(ref m_tickMarkColor, value, "TickMarkColor");
            }
        }

        /// <summary>
        /// Backing field for AxisTitle, declared apart from its property; it is null until the
        /// setter runs.
        /// </summary>
        private AxisTitleProperties m_axisTitle;

        /// <summary>
        /// Major grid line settings; the field is null until assigned.
        /// </summary>
        [ManuscriptNestedProperty]
        public MajorGridLinesProperties GridLines
        {
            get
            {
                return m_gridLines;
            }
            set
            {
                UpdateProperty(ref m_gridLines, value, "GridLines");
            }
        }

        private MajorGridLinesProperties m_gridLines;

        /// <summary>
        /// Minor grid line settings, kept as a separate nested object from the major ones and also
        /// null until assigned.
        /// </summary>
        [ManuscriptNestedProperty]
        public MinorGridLinesProperties MinorGridLines
        {
            get
            {
                return m_minorGridLines;
            }
            set
            {
                UpdateProperty(ref m_minorGridLines, value, "MinorGridLines");
            }
        }

        private MinorGridLinesProperties m_minorGridLines;

        /// <summary>
        /// Starts true, matching the attribute default.
        /// </summary>
        [ManuscriptProperty("Automatic labels", Default = true)]
        public bool AutomaticLabels
        {
            get
            {
                return m_automaticLabels;
            }
            set
            {
                UpdateProperty(ref m_automaticLabels, value, "AutomaticLabels");
            }
        }

        [ManuscriptProperty("Minimum detail level", 
            Default = TimeAxisMinimumDetail.Day)]
        public TimeAxisMinimumDetail MinimumDetail
        {
            get
            {
                return m_minimumDetail;
            }
            set
            {
                UpdateProperty(ref m_minimumDetail, value, "MinimumDetail");
            }
        }

        /// <summary>
        /// Step length counted in units of ManualStepUnit; 1 with Month is the starting
        /// combination.
        /// </summary>
        [ManuscriptProperty("Manual step length", Default = 1)]
        public int ManualStepLength
        {
            get
            {
                return m_manualStepLength;
            }
            set
            {
                UpdateProperty(ref m_manualStepLength, value, "ManualStepLength");
            }
        }

        [ManuscriptProperty("Manual step unit", 
            Default = TimeAxisManualStepUnit.Month)]
        public TimeAxisManualStepUnit ManualStepUnit
        {
            get
            {
                return m_manualStepUnit;
            }
            set
            {
                UpdateProperty(ref m_manualStepUnit, value, "ManualStepUnit");
            }
        }

        [ManuscriptProperty("Include century", Default = true)]
        public bool IncludeCentury
        {
            get
            {
                return m_includeCentury;
            }
            set
            {
                UpdateProperty(ref m_includeCentury, value, "IncludeCentury");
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
                UpdateProperty(ref m_showLabels, value, "ShowLabels");
            }
        }

        /// <summary>
        /// Its field, declared below, has no initializer, so the level starts at the enum's default
        /// value until it is set.
        /// </summary>
        [ManuscriptProperty("Abbreviation level", 
            Default = TimeAxisAbbreviationLevel.All)]
        public TimeAxisAbbreviationLevel AbbreviationLevel
        {
            get
            {
                return m_abbreviationLevel;
            }
            set
            {
                UpdateProperty(ref m_abbreviationLevel, value, "AbbreviationLevel");
            }
        }

        /// <summary>
        /// Extra margin after the display range end; it starts at 0, so by default no space is
        /// added past the end.
        /// </summary>
        private double m_displayRangeEndMargin = 0;

        private TimeAxisAbbreviationLevel m_abbreviationLevel;

        [ManuscriptProperty("Range end margin", Default = 0)]
        public double DisplayRangeEndMargin
        {
            get
            {
                return m_displayRangeEndMargin;
            }
            set
            {
                UpdateProperty(ref m_displayRangeEndMargin, value, "DisplayRangeEndMargin");
            }
        }

        /// <summary>
        /// Tick marks start in Outside mode, matching the attribute default.
        /// </summary>
        [ManuscriptProperty("Axis tick mode.", Default = AxisTickMode.Outside)]
        public AxisTickMode TickMode
        {
            get
            {
                return m_tickMode;
            }
            set
            {
                UpdateProperty(ref m_tickMode, value, "TickMode");
            }
        }

        /// <summary>
        /// Presentation-side title string, kept apart from CustomTitle and TitleMode; null until
        /// set.
        /// </summary>
        [PresentationProperty]
        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                UpdateProperty(ref m_title, value, "Title");
            }
        }

        private string m_title;

        /// <summary>
        /// Value labels start shown, as the attribute default states.
        /// </summary>
        [ManuscriptProperty("Show value labels.", Default = true)]
        public bool ShowValueLabels
        {
            get
            {
                return m_showValueLabels;
            }
            set
            {
                UpdateProperty(ref m_showValueLabels, value, "ShowValueLabels");
            }
        }

        [ManuscriptProperty("Spacing", Default = 2)]
        public double Spacing
        {
            get
            {
                return m_spacing;
            }
            set
            {
                UpdateProperty(ref m_spacing, value, "Spacing");
            }
        }

        /// <summary>
        /// Starts at 2 with its own field, so changing Distance leaves Spacing as it was.
        /// </summary>
        [ManuscriptProperty("Distance", Default = 2)]
        public double Distance
        {
            get
            {
                return m_distance;
            }
            set
            {
                UpdateProperty(ref m_distance, value, "Distance");
            }
        }
    }
}
