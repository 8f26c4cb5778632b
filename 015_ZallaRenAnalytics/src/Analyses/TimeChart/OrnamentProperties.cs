/*
 * Holds the settings for one ornament drawn on a time-chart pane. It covers placement, text and
 * font, border, background, alignment, and line and arrow options. Placement is given either by
 * four edge coordinates or by a PointInTime with horizontal and vertical offsets. Every property
 * except Parent keeps a private field and writes it through the inherited UpdateProperty with its
 * own nameof, so change notification comes from the base class. The attributes on each property
 * give a manuscript label, a default, and whether it counts as style. Parent links the ornament to
 * its owning pane: it raises its own notification and then calls the virtual OnParentChanged hook
 * for subclasses.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Collections;
using System.ComponentModel;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    /// <summary>
    /// Implements IChild&lt;IPaneProperties&gt; through the Parent property at the end of the
    /// class. RangeObservationLabelProperties derives from it and overrides the two virtual fit
    /// properties.
    /// </summary>
    public class OrnamentProperties : AnnotationProperties, IChild<IPaneProperties>
    {
        /// <summary>
        /// NaN marks an edge coordinate as unset. All four edges start NaN, which matches the
        /// Default on Left, Right, Top and Bottom.
        /// </summary>
        double m_left = Double.NaN;
        double m_right = Double.NaN;
        double m_top = Double.NaN;
        double m_bottom = Double.NaN;
        double m_margin = 2;
        bool m_horizontalFit = false;
        bool m_verticalFit = false;
        Color m_textColor = Colors.Black;
        double m_fontSize = 12;
        FontStyle m_fontStyle = FontStyles.Normal;
        FontWeight m_fontWeight = FontWeights.Normal;
        /// <summary>
        /// Starts null. Unlike the other font fields it has no initializer, and its attribute names
        /// no Default.
        /// </summary>
        FontFamily m_fontFamily;
        FontStretch m_fontStretch = FontStretches.Medium;
        Color m_borderColor = Colors.LightBlue;
        double m_borderWidth = 1;
        bool m_borderRounding = true;
        string m_text;
        ContentAlignment m_horizontalAlignment = ContentAlignment.CenterMiddle;
        ContentAlignment m_verticalAlignment = ContentAlignment.CenterMiddle;
        LineDirection m_lineDirection;
        bool m_drawLineArrowhead = false;
        bool m_useCustomStyle = false;
        /// <summary>
        /// The gradient is built from the same colour that m_backgroundColor is given below, alpha
        /// 12 over black. Background and BackgroundColor therefore start out in agreement.
        /// </summary>
        GradientColor m_background = new GradientColor(Color.FromArgb((byte)12, (byte)0, (byte)0, (byte)0));
        OrnamentType m_ornamentType;
        string m_paneId;
        string m_textResult;
        IExpressionContext m_expressionContext;

        /// <summary>
        /// Time-axis anchor for the ornament. Unlike the NaN edge fields, it has no initializer.
        /// </summary>
        PointInTime m_position;
        bool m_isAlternateScale;
        ChartTitleMode m_textMode;
        Color m_backgroundColor = Color.FromArgb((byte)12, (byte)0, (byte)0, (byte)0);
        AxisValueLabelState m_state;
        ArrowStyle m_arrowStyle;
        double m_verticalOffset;
        double m_horizontalOffset;
        /// <summary>
        /// Owning pane. Within this class it is written only through the Parent setter.
        /// </summary>
        IPaneProperties m_parent;


        /// <summary>
        /// Each property below stores into its field through UpdateProperty and passes nameof, so
        /// the notified name follows any rename of the property.
        /// </summary>
        [ManuscriptProperty("Text mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TextMode
        {
            get { return m_textMode; }
            set { UpdateProperty(ref m_textMode, value, nameof(TextMode)); }
        }

        /// <summary>
        /// TextResult and ExpressionContext carry PresentationProperty instead of
        /// ManuscriptProperty, so they have no label and no default.
        /// </summary>
        [PresentationProperty]
        public string TextResult
        {
            get
            {
                return m_textResult;
            }
            set { UpdateProperty(ref m_textResult, value, nameof(TextResult)); }
        }

        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set { UpdateProperty(ref m_expressionContext, value, nameof(ExpressionContext)); }
        }

        [ManuscriptProperty("Pane id")]
        public string PaneId
        {
            get { return m_paneId; }
            set { UpdateProperty(ref m_paneId, value, nameof(PaneId)); }
        }

        /// <summary>
        /// Like PaneId and OrnamentType, this is not flagged IsStyle.
        /// </summary>
        [ManuscriptProperty("Is alternate scale", Default = false)]
        public bool IsAlternateScale
        {
            get { return m_isAlternateScale; }
            set { UpdateProperty(ref m_isAlternateScale, value, nameof(IsAlternateScale)); }
        }

        [ManuscriptProperty("Ornament type", Default = OrnamentType.TextBox)]
        public OrnamentType OrnamentType
        {
            get { return m_ornamentType; }
            set { UpdateProperty(ref m_ornamentType, value, nameof(OrnamentType)); }
        }

        /// <summary>
        /// Left, Right, Top and Bottom are independent. Setting one does not clear or adjust the
        /// others.
        /// </summary>
        [ManuscriptProperty("Ornament left position", Default = Double.NaN)]
        public double Left
        {
            get { return m_left; }
            set { UpdateProperty(ref m_left, value, nameof(Left)); }
        }

        [ManuscriptProperty("Ornament right position", Default = Double.NaN)]
        public double Right
        {
            get { return m_right; }
            set { UpdateProperty(ref m_right, value, nameof(Right)); }
        }

        [ManuscriptProperty("Ornament top position", Default = Double.NaN)]
        public double Top
        {
            get { return m_top; }
            set { UpdateProperty(ref m_top, value, nameof(Top)); }
        }

        [ManuscriptProperty("Ornament bottom position", Default = Double.NaN)]
        public double Bottom
        {
            get { return m_bottom; }
            set { UpdateProperty(ref m_bottom, value, nameof(Bottom)); }
        }

        [ManuscriptProperty("Ornament position")]
        public PointInTime Position
        {
            get { return m_position; }
            set { UpdateProperty(ref m_position, value, nameof(Position)); }
        }

        /// <summary>
        /// Both offsets default to 0 here. RangeObservationLabelProperties sets VerticalOffset to
        /// -25 in its constructor.
        /// </summary>
        [ManuscriptProperty("Vertical offset", Default = 0d)]
        public double VerticalOffset
        {
            get { return m_verticalOffset; }
            set { UpdateProperty(ref m_verticalOffset, value, nameof(VerticalOffset)); }
        }

        [ManuscriptProperty("Horizontal offset", Default = 0d)]
        public double HorizontalOffset
        {
            get { return m_horizontalOffset; }
            set { UpdateProperty(ref m_horizontalOffset, value, nameof(HorizontalOffset)); }
        }


        /// <summary>
        /// From here on most properties carry IsStyle = true. The exceptions are BackgroundColor,
        /// Text, LineDirection, UseCustomStyle and State.
        /// </summary>
        [ManuscriptProperty("Ornament margin", Default = 2d, IsStyle = true)]
        public double Margin
        {
            get { return m_margin; }
            set { UpdateProperty<double>(ref m_margin, value, nameof(Margin)); }
        }

        /// <summary>
        /// Virtual so a subclass can pin the value. RangeObservationLabelProperties returns true
        /// and ignores writes, and that holds even when read through an OrnamentProperties
        /// reference.
        /// </summary>
        [ManuscriptProperty("Ornament horizontal fit", Default = false, IsStyle = true)]
        public virtual bool HorizontalFit
        {
            set { UpdateProperty(ref m_horizontalFit, value, nameof(HorizontalFit)); }
            get { return m_horizontalFit; }
        }

        [ManuscriptProperty("Ornament vertical fit", Default = false, IsStyle = true)]
        public virtual bool VerticalFit
        {
            set { UpdateProperty(ref m_verticalFit, value, nameof(VerticalFit)); }
            get { return m_verticalFit; }
        }

        /// <summary>
        /// The attributes mark this nested gradient as a value-type style entry. They also tie its
        /// StartColor to BackgroundColor and name ApplyLegacy for the reverse transfer.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, IsStyle = true)]
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get { return m_background; }
            set { UpdateProperty(ref m_background, value, nameof(Background)); }
        }

        /// <summary>
        /// Marked ReadOnly and not IsStyle. Its Default string is the hex form of the initializer
        /// colour: 0x0C alpha, black.
        /// </summary>
        [ManuscriptProperty("Ornament background color", Default = "#0C000000", ReadOnly = true)]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value, nameof(BackgroundColor)); }
        }

        [ManuscriptProperty("Ornament text color", Default = "Black", IsStyle = true)]
        public Color TextColor
        {
            get { return m_textColor; }
            set { UpdateProperty(ref m_textColor, value, nameof(TextColor)); }
        }

        [ManuscriptProperty("Ornament font family", IsStyle = true)]
        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set { UpdateProperty(ref m_fontFamily, value, nameof(FontFamily)); }
        }

        [ManuscriptProperty("Ornament font size", Default = "12", IsStyle = true)]
        public double FontSize
        {
            get { return m_fontSize; }
            set { UpdateProperty(ref m_fontSize, value, nameof(FontSize)); }
        }

        [ManuscriptProperty("Ornament font style", IsStyle = true)]
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { UpdateProperty(ref m_fontStyle, value, nameof(FontStyle)); }
        }

        [ManuscriptProperty("Ornament font weight", IsStyle = true)]
        public FontWeight FontWeight
        {
            get { return m_fontWeight; }
            set { UpdateProperty(ref m_fontWeight, value, nameof(FontWeight)); }
        }

        [ManuscriptProperty("Ornament font strech", IsStyle = true)]
        public FontStretch FontStretch
        {
            get { return m_fontStretch; }
            set { UpdateProperty(ref m_fontStretch, value, nameof(FontStretch)); }
        }

        [ManuscriptProperty("Ornament border color", Default = "LightBlue", IsStyle = true)]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value, nameof(BorderColor)); }
        }

        [ManuscriptProperty("Ornament border width", Default = 1d, IsStyle = true)]
        public double BorderWidth
        {
            get { return m_borderWidth; }
            set { UpdateProperty(ref m_borderWidth, value, nameof(BorderWidth)); }
        }

        [ManuscriptProperty("Rounded corners on ornament border", Default = true, IsStyle = true)]
        public bool BorderRounding
        {
            get { return m_borderRounding; }
            set { UpdateProperty(ref m_borderRounding, value, nameof(BorderRounding)); }
        }

        [ManuscriptProperty("Ornament text", Default = "")]
        public string Text
        {
            get { return m_text; }
            set { UpdateProperty(ref m_text, value, nameof(Text)); }
        }

        [ManuscriptProperty("Ornament horizontal alignment", Default = ContentAlignment.CenterMiddle, IsStyle = true)]
        public ContentAlignment HorizontalAlignment
        {
            get { return m_horizontalAlignment; }
            set { UpdateProperty(ref m_horizontalAlignment, value, nameof(HorizontalAlignment)); }
        }

        [ManuscriptProperty("Ornament vertical alignment", Default = ContentAlignment.CenterMiddle, IsStyle = true)]
        public ContentAlignment VerticalAlignment
        {
            get { return m_verticalAlignment; }
            set { UpdateProperty(ref m_verticalAlignment, value, nameof(VerticalAlignment)); }
        }

        [ManuscriptProperty("Ornament line direction", Default = LineDirection.Southeast)]
        public LineDirection LineDirection
        {
            get { return m_lineDirection; }
            set { UpdateProperty(ref m_lineDirection, value, nameof(LineDirection)); }
        }

        [ManuscriptProperty("Draw arrowhead", Default = false, IsStyle = true)]
        public bool DrawLineArrowhead
        {
            get { return m_drawLineArrowhead; }
            set { UpdateProperty(ref m_drawLineArrowhead, value, nameof(DrawLineArrowhead)); }
        }

        [ManuscriptProperty("Use custom ornament style", Default = false)]
        public bool UseCustomStyle
        {
            get { return m_useCustomStyle; }
            set { UpdateProperty(ref m_useCustomStyle, value, nameof(UseCustomStyle)); }
        }

        [ManuscriptProperty("Axis annotation label state", Default = AxisValueLabelState.Default)]
        public AxisValueLabelState State
        {
            get { return m_state; }
            set { UpdateProperty(ref m_state, value, nameof(State)); }
        }

        [ManuscriptProperty("The style of the arrow", Default = ArrowStyle.Arrow, IsStyle = true)]
        public ArrowStyle ArrowStyle
        {
            get { return m_arrowStyle; }
            set { UpdateProperty(ref m_arrowStyle, value, nameof(ArrowStyle)); }
        }

        /// <summary>
        /// Empty in the base class. It runs after m_parent has been replaced and the notification
        /// raised, so an override already sees Parent equal to newValue.
        /// </summary>
        protected virtual void OnParentChanged(IPaneProperties oldValue, IPaneProperties newValue) { }
        public IPaneProperties Parent
        {
            get { return m_parent; }
            set
            {
                // Assigning the same pane again returns here, with no notification and no hook
                // call. Assigning null to a linked ornament counts as a change.
                if (m_parent == value)
                    return;
                var oldValue = m_parent;
                m_parent = value;
                // Raised before the hook, so PropertyChanged handlers run before any subclass
                // reaction in OnParentChanged.
                OnPropertyChanged("Parent");
                OnParentChanged(oldValue, value);
            }
        }



    }
}
