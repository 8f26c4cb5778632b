using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Analyses
{
    [ManuscriptGenerator]
    public class CopyrightProperties : TextProperties
    {
        /// <summary>
        /// Chains with a newly created FontProperties, so each instance made this way gets font
        /// settings not shared with any other instance.
        /// </summary>
        public CopyrightProperties() : this(new FontProperties())
        {
        }

        /// <summary>
        /// Lets subclasses supply their own font settings. Text alignment is always passed to the
        /// base as Right.
        /// </summary>
        protected CopyrightProperties(FontProperties font) : base(font, TextAlignment.Right)
        {
        }

        /// <summary>
        /// Init-only. When set, it replaces the default the base would report for TextMode. When
        /// null, the base default applies.
        /// </summary>
        public TextMode? DefaultTextMode { get; init; }

        string m_svg;
        /// <summary>
        /// Can be fed from SvgSource, whose VariableTargets names this property.
        /// </summary>
        [ManuscriptProperty("Svg", Default = "")]
        public string Svg
        {
            get
            {
                return m_svg;
            }
            set
            {
                UpdateProperty(ref m_svg, value);
            }
        }

        /// <summary>
        /// Has no field of its own. It reads and writes UseCustomLogotypeMode, so setting either
        /// property changes both, even though they are declared as two separate manuscript
        /// properties.
        /// </summary>
        [ManuscriptProperty("Use custom svg", Default = false, IsPinning = true)]
        public bool UseCustomSvg
        {
            get
            {
                return UseCustomLogotypeMode;
            }
            set
            {
                UseCustomLogotypeMode = value;
            }
        }

        CopyrightLogotypeMode m_logotypeMode;
        /// <summary>
        /// The declared default is the Quanovel member. SetLogotypeModeSource can supply this value
        /// as a variable.
        /// </summary>
        [ManuscriptProperty("Logotype Mode", Default = CopyrightLogotypeMode.Quanovel)]
        public CopyrightLogotypeMode LogotypeMode
        {
            get
            {
                return m_logotypeMode;
            }
            set
            {
                UpdateProperty(ref m_logotypeMode, value);
            }
        }

        /// <summary>
        /// Shared state: also exposed through UseCustomSvg.
        /// </summary>
        bool m_useCustomLogotypeMode;
        [ManuscriptProperty("Use custom logotype mode", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeMode
        {
            get
            {
                return m_useCustomLogotypeMode;
            }
            set
            {
                UpdateProperty(ref m_useCustomLogotypeMode, value);
            }
        }

        /// <summary>
        /// Uses the WPF Dock enum to place the logotype relative to the text, on the right by
        /// default.
        /// </summary>
        Dock m_logotypeAlignmentToText;
        [ManuscriptProperty("Logotype Alignment To Text", Default = Dock.Right)]
        public Dock LogotypeAlignmentToText
        {
            get
            {
                return m_logotypeAlignmentToText;
            }
            set
            {
                UpdateProperty(ref m_logotypeAlignmentToText, value);
            }
        }

        bool m_useCustomLogotypeAlignmentToText;
        [ManuscriptProperty("Use custom logotype alignment to text", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeAlignmentToText
        {
            get
            {
                return m_useCustomLogotypeAlignmentToText;
            }
            set
            {
                UpdateProperty(ref m_useCustomLogotypeAlignmentToText, value);
            }
        }

        double m_logotypeHeight;
        /// <summary>
        /// The declared default is NaN. NaN compares unequal to every value, itself included, so
        /// code testing for this default has to use double.IsNaN rather than ==.
        /// </summary>
        [ManuscriptProperty("Logotype Height", Default = Double.NaN)]
        public double LogotypeHeight
        {
            get
            {
                return m_logotypeHeight;
            }
            set
            {
                UpdateProperty(ref m_logotypeHeight, value);
            }
        }

        bool m_useCustomLogotypeHeight;
        [ManuscriptProperty("Use custom logotype height", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeHeight
        {
            get
            {
                return m_useCustomLogotypeHeight;
            }
            set
            {
                UpdateProperty(ref m_useCustomLogotypeHeight, value);
            }
        }

        double m_logotypeMarginToText;
        /// <summary>
        /// Gap between logotype and text. The declared default is 3.0.
        /// </summary>
        [ManuscriptProperty("Logotype Margin To Text", Default = 3.0)]
        public double LogotypeMarginToText
        {
            get
            {
                return m_logotypeMarginToText;
            }
            set
            {
                UpdateProperty(ref m_logotypeMarginToText, value);
            }
        }

        bool m_useCustomLogotypeMarginToText;
        [ManuscriptProperty("Use custom logotype margin to Text", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeMarginToText
        {
            get
            {
                return m_useCustomLogotypeMarginToText;
            }
            set
            {
                UpdateProperty(ref m_useCustomLogotypeMarginToText, value);
            }
        }

        HorizontalAlignment m_logotypeHorizontalAlignment;
        /// <summary>
        /// Horizontal and vertical placement of the logotype itself, defaulting to Right and
        /// Center.
        /// </summary>
        [ManuscriptProperty("Logotype Horizontal Alignment", Default = HorizontalAlignment.Right)]
        public HorizontalAlignment LogotypeHorizontalAlignment
        {
            get
            {
                return m_logotypeHorizontalAlignment;
            }
            set
            {
                UpdateProperty(ref m_logotypeHorizontalAlignment, value);
            }
        }

        bool m_useCustomLogotypeHorizontalAlignment;
        [ManuscriptProperty("Use custom logotype horizontal alignment", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeHorizontalAlignment
        {
            get
            {
                return m_useCustomLogotypeHorizontalAlignment;
            }
            set
            {
                UpdateProperty(ref m_useCustomLogotypeHorizontalAlignment, value);
            }
        }

        VerticalAlignment m_logotypeVerticalAlignment;
        [ManuscriptProperty("Logotype Vertical Alignment", Default = VerticalAlignment.Center)]
        public VerticalAlignment LogotypeVerticalAlignment
        {
            get
            {
                return m_logotypeVerticalAlignment;
            }
            set
            {
                UpdateProperty(ref m_logotypeVerticalAlignment, value);
            }
        }

        bool m_useCustomLogotypeVerticalAlignment;
        [ManuscriptProperty("Use custom logotype vertical alignment", Default = false, IsPinning = true)]
        public bool UseCustomLogotypeVerticalAlignment
        {
            get
            {
                return m_useCustomLogotypeVerticalAlignment;
            }
            set
            {
                UpdateProperty(ref m_useCustomLogotypeVerticalAlignment, value);
            }
        }

        VerticalAlignment m_textVerticalAlignment;
        /// <summary>
        /// Vertical placement of the text, independent of the logotype's vertical placement above.
        /// </summary>
        [ManuscriptProperty("Text Vertical Alignment", Default = VerticalAlignment.Center)]
        public VerticalAlignment TextVerticalAlignment
        {
            get
            {
                return m_textVerticalAlignment;
            }
            set
            {
                UpdateProperty(ref m_textVerticalAlignment, value);
            }
        }

        bool m_useCustomTextVerticalAlignment;
        [ManuscriptProperty("Use custom text vertical alignment", Default = false, IsPinning = true)]
        public bool UseCustomTextVerticalAlignment
        {
            get
            {
                return m_useCustomTextVerticalAlignment;
            }
            set
            {
                UpdateProperty(ref m_useCustomTextVerticalAlignment, value);
            }
        }

        /// <summary>
        /// Returns true for TextMode only when DefaultTextMode is set; every other name goes to the
        /// base. For example, with DefaultTextMode set, HasDefaultValue("TextMode") is true
        /// whatever the base would say.
        /// </summary>
        public override bool HasDefaultValue(string propertyName)
        {
            return (propertyName == nameof(TextMode) && DefaultTextMode != null) ? true : base.HasDefaultValue(propertyName);
        }

        /// <summary>
        /// Mirrors HasDefaultValue: the TextMode case returns the boxed DefaultTextMode value. Both
        /// methods must test the same condition, or a caller could be told a default exists and
        /// then receive the base value.
        /// </summary>
        public override object GetDefaultValue(string propertyName)
        {
            return (propertyName == nameof(TextMode) && DefaultTextMode != null) ? DefaultTextMode.Value : base.GetDefaultValue(propertyName);
        }

        string m_svgSource;
        /// <summary>
        /// Marked IsSource with a single VariableTargets entry, here Svg. Each source property
        /// below repeats this pattern for one layout value, and nameof keeps the link valid if a
        /// target is renamed. The UseCustom flags have no source properties.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Svg) })]
        public string SvgSource
        {
            get
            {
                return m_svgSource;
            }
            set
            {
                UpdateProperty(ref m_svgSource, value);
            }
        }

        string m_logotypeModeSource;
        /// <summary>
        /// Source for LogotypeMode.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeMode) })]
        public string LogotypeModeSource
        {
            get
            {
                return m_logotypeModeSource;
            }
            set
            {
                UpdateProperty(ref m_logotypeModeSource, value);
            }
        }

        string m_logotypeAlignmentToTextSource;
        /// <summary>
        /// Source for LogotypeAlignmentToText.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeAlignmentToText) })]
        public string LogotypeAlignmentToTextSource
        {
            get
            {
                return m_logotypeAlignmentToTextSource;
            }
            set
            {
                UpdateProperty(ref m_logotypeAlignmentToTextSource, value);
            }
        }

        string m_logotypeHeightSource;
        /// <summary>
        /// Source for LogotypeHeight.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeHeight) })]
        public string LogotypeHeightSource
        {
            get
            {
                return m_logotypeHeightSource;
            }
            set
            {
                UpdateProperty(ref m_logotypeHeightSource, value);
            }
        }

        string m_logotypeMarginToTextSource;
        /// <summary>
        /// Source for LogotypeMarginToText.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeMarginToText) })]
        public string LogotypeMarginToTextSource
        {
            get
            {
                return m_logotypeMarginToTextSource;
            }
            set
            {
                UpdateProperty(ref m_logotypeMarginToTextSource, value);
            }
        }

        string m_logotypeHorizontalAlignmentSource;
        /// <summary>
        /// Source for LogotypeHorizontalAlignment.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeHorizontalAlignment) })]
        public string LogotypeHorizontalAlignmentSource
        {
            get
            {
                return m_logotypeHorizontalAlignmentSource;
            }
            set
            {
                UpdateProperty(ref m_logotypeHorizontalAlignmentSource, value);
            }
        }

        string m_logotypeVerticalAlignmentSource;
        /// <summary>
        /// Source for LogotypeVerticalAlignment.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeVerticalAlignment) })]
        public string LogotypeVerticalAlignmentSource
        {
            get
            {
                return m_logotypeVerticalAlignmentSource;
            }
            set
            {
                UpdateProperty(ref m_logotypeVerticalAlignmentSource, value);
            }
        }

        string m_textVerticalAlignmentSource;
        /// <summary>
        /// Source for TextVerticalAlignment, the only source tied to a text value rather than a
        /// logotype value.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(TextVerticalAlignment) })]
        public string TextVerticalAlignmentSource
        {
            get
            {
                return m_textVerticalAlignmentSource;
            }
            set
            {
                UpdateProperty(ref m_textVerticalAlignmentSource, value);
            }
        }
    }
}
