/*
 * Holds the shared appearance settings for a time-chart ornament: background, text color, font,
 * border, margin, alignment and arrow style. Each setting is backed by a private field, and its
 * setter goes through the inherited UpdateProperty. Beside each value property sits a string
 * source property whose attribute lists, in VariableTargets, the property names it drives.
 * FontSource drives all five font properties, each of which points back to it and names its own
 * Field. The background is held twice, as a GradientColor and as a plain Color marked read-only,
 * linked by a mirror attribute. TemplateObservationLabelProperties derives from this class.
 */
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// PropertyChangedBase supplies UpdateProperty, which receives each backing field by reference,
    /// so storing a new value is left to that helper.
    /// </summary>
    [ManuscriptGenerator]
    public class TemplateOrnamentProperties : PropertyChangedBase
    {
        #region Properties
        
        /// <summary>
        /// Background is a nested GradientColor that is handled as a value type. The mirror
        /// attribute ties its "StartColor" to BackgroundColor and names "ApplyLegacy" for the
        /// transfer back. Both backing fields start from Color.FromArgb(12, 0, 0, 0), so the two
        /// agree on a new instance. Neither setter in this class writes the other's field.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#0C000000")]
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get { return m_background; }
            set { UpdateProperty(ref m_background, value); }
        }

        /// <summary>
        /// ReadOnly is only an attribute argument here; the C# property still has a public setter,
        /// so code can assign it.
        /// </summary>
        [ManuscriptProperty("Ornament background color", Default = "#0C000000", ReadOnly = true)]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value); }
        }

        [ManuscriptProperty("Ornament text color", Default = "Black")]
        public Color TextColor
        {
            get { return m_textColor; }
            set { UpdateProperty(ref m_textColor, value); }
        }

        /// <summary>
        /// Each font property names FontSource as its VariableSource and picks a Field ("Family",
        /// "Size", "Style", "Weight" or "Stretch"). The two sides refer to each other only by
        /// string. No Default is given, and m_fontFamily has no initializer, so FontFamily is null
        /// until something assigns it.
        /// </summary>
        [ManuscriptProperty("Ornament font family", VariableSource = "FontSource"), ManuscriptVariable(Field = "Family")]
        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set { UpdateProperty(ref m_fontFamily, value); }
        }

        /// <summary>
        /// The field initializer sets 12, matching the Default given here.
        /// </summary>
        [ManuscriptProperty("Ornament font size", Default = "12", VariableSource = "FontSource"), ManuscriptVariable(Field = "Size")]
        public double FontSize
        {
            get { return m_fontSize; }
            set { UpdateProperty(ref m_fontSize, value); }
        }

        /// <summary>
        /// FontStyle, FontWeight and FontStretch declare no Default, but their fields start at the
        /// Normal value from FontStyles, FontWeights and FontStretches.
        /// </summary>
        [ManuscriptProperty("Ornament font style", VariableSource = "FontSource"), ManuscriptVariable(Field = "Style")]
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { UpdateProperty(ref m_fontStyle, value); }
        }

        [ManuscriptProperty("Ornament font weight", VariableSource = "FontSource"), ManuscriptVariable(Field = "Weight")]
        public FontWeight FontWeight
        {
            get { return m_fontWeight; }
            set { UpdateProperty(ref m_fontWeight, value); }
        }

        [ManuscriptProperty("Ornament font stretch", VariableSource = "FontSource"), ManuscriptVariable(Field = "Stretch")]
        public FontStretch FontStretch
        {
            get { return m_fontStretch; }
            set { UpdateProperty(ref m_fontStretch, value); }
        }

        [ManuscriptProperty("Ornament border color", Default = "LightBlue")]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value); }
        }

        [ManuscriptProperty("Ornament border width", Default = 1d)]
        public double BorderWidth
        {
            get { return m_borderWidth; }
            set { UpdateProperty(ref m_borderWidth, value); }
        }

        /// <summary>
        /// The field starts true, in line with this Default.
        /// </summary>
        [ManuscriptProperty("Rounded corners on ornament border", Default = true)]
        public bool BorderRounding
        {
            get { return m_borderRounding; }
            set { UpdateProperty(ref m_borderRounding, value); }
        }

        [ManuscriptProperty("Ornament margin", Default = 2d)]
        public double Margin
        {
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value); }
        }

        /// <summary>
        /// Both alignments start at Center, from their field initializers and their Defaults alike.
        /// </summary>
        [ManuscriptProperty("Ornament horizontal alignment", Default = ContentAlignment.Center)]
        public ContentAlignment HorizontalAlignment
        {
            get { return m_horizontalAlignment; }
            set { UpdateProperty(ref m_horizontalAlignment, value); }
        }

        [ManuscriptProperty("Ornament vertical alignment", Default = ContentAlignment.Center)]
        public ContentAlignment VerticalAlignment
        {
            get { return m_verticalAlignment; }
            set { UpdateProperty(ref m_verticalAlignment, value); }
        }

        /// <summary>
        /// m_arrowStyle has no initializer, so it starts at the zero value of ArrowStyle.
        /// </summary>
        [ManuscriptProperty("Ornament arrow style", Default = ArrowStyle.None)]
        public ArrowStyle ArrowStyle
        {
            get { return m_arrowStyle; }
            set { UpdateProperty(ref m_arrowStyle, value); }
        }

        /// <summary>
        /// Each source string names its targets by property name in VariableTargets; the compiler
        /// does not check these names, and every source field starts null.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "Background" })]
        public string BackgroundSource
        {
            get { return m_backgroundSource;}
            set { UpdateProperty(ref m_backgroundSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "TextColor" })]
        public string TextColorSource
        {
            get { return m_textColorSource;}
            set { UpdateProperty(ref m_textColorSource, value); }
        }

        /// <summary>
        /// This single source lists five targets. The list is the counterpart of VariableSource =
        /// "FontSource" on each font property, so adding or renaming a font property means editing
        /// both places.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "FontFamily", "FontSize", "FontStyle", "FontWeight", "FontStretch" })]
        public string FontSource
        {
            get { return m_fontSource;}
            set { UpdateProperty(ref m_fontSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "BorderColor" })]
        public string BorderColorSource
        {
            get { return m_borderColorSource;}
            set { UpdateProperty(ref m_borderColorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "BorderWidth" })]
        public string BorderWidthSource
        {
            get { return m_borderWidthSource;}
            set { UpdateProperty(ref m_borderWidthSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "BorderRounding" })]
        public string BorderRoundingSource
        {
            get { return m_borderRoundingSource;}
            set { UpdateProperty(ref m_borderRoundingSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "Margin" })]
        public string MarginSource
        {
            get { return m_marginSource;}
            set { UpdateProperty(ref m_marginSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "HorizontalAlignment" })]
        public string HorizontalAlignmentSource
        {
            get { return m_horizontalAlignmentSource;}
            set { UpdateProperty(ref m_horizontalAlignmentSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "VerticalAlignment" })]
        public string VerticalAlignmentSource
        {
            get { return m_verticalAlignmentSource;}
            set { UpdateProperty(ref m_verticalAlignmentSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "ArrowStyle" })]
        public string ArrowStyleSource
        {
            get { return m_arrowStyleSource;}
            set { UpdateProperty(ref m_arrowStyleSource, value); }
        }
        #endregion

        #region Private fields

        /// <summary>
        /// The gradient is built from one color, the same alpha-12 black that m_backgroundColor
        /// starts with, so the mirrored pair begins in agreement.
        /// </summary>
        private GradientColor m_background = new GradientColor(Color.FromArgb(12, 0, 0, 0));
        private Color m_backgroundColor = Color.FromArgb(12, 0, 0, 0);
        private Color m_textColor = Colors.Black;
        /// <summary>
        /// FontFamily is a reference type and has no initializer here, so this field starts null.
        /// </summary>
        private FontFamily m_fontFamily;
        private double m_fontSize = 12;
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontWeight m_fontWeight = FontWeights.Normal;
        private FontStretch m_fontStretch = FontStretches.Normal;
        private Color m_borderColor = Colors.LightBlue;
        private double m_borderWidth = 1;
        private bool m_borderRounding = true;
        private ContentAlignment m_horizontalAlignment = ContentAlignment.Center;
        private ContentAlignment m_verticalAlignment = ContentAlignment.Center;
        private double m_margin = 2;
        /// <summary>
        /// The arrow style and all ten source strings below have no initializer: the enum starts at
        /// zero and the strings start null.
        /// </summary>
        private ArrowStyle m_arrowStyle;
        private string m_backgroundSource;
        private string m_textColorSource;
        private string m_fontSource;
        private string m_borderColorSource;
        private string m_borderWidthSource;
        private string m_borderRoundingSource;
        private string m_marginSource;
        private string m_horizontalAlignmentSource;
        private string m_verticalAlignmentSource;
        private string m_arrowStyleSource;
        #endregion
    }
}
