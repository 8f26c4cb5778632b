/*
 * Holds the editable font, text-color and margin settings of a text template as change-notifying
 * properties, each with a display label, a default and, for most, the name of a string property
 * that acts as its variable source. The four string properties at the end list in VariableTargets
 * the names of the value properties they feed, and those properties name them back through
 * VariableSource, so both strings must stay in step with the property names. Margin and
 * UniformMargin update each other in their setters. The font weight keeps a default supplied by
 * the constructor, which IPropertyDefault callers can query.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using JetBrains.Annotations;
using Unity;

namespace ZallaRen.WpfClient.Analyses
{
    [ManuscriptGenerator]
    public class FontTemplateProperties : PropertyChangedBase, IPropertyDefault
    {
        /// <summary>
        /// Set once by the constructors and also copied into m_fontWeight, so a new instance starts
        /// at its own default weight; GetDefaultValue returns this value later.
        /// </summary>
        private readonly FontWeight m_defaultFontWeight;

        /// <summary>
        /// Parameterless path used for injection: chains to the weight constructor with
        /// FontWeights.Regular and leaves FontFamily null.
        /// </summary>
        [InjectionConstructor]
        public FontTemplateProperties()
            : this(FontWeights.Regular)
        {
        }

        public FontTemplateProperties([NotNull] FontWeight defaultFontWeight)
        {
            m_defaultFontWeight = defaultFontWeight;
            m_fontWeight = m_defaultFontWeight;
        }

        /// <summary>
        /// The chained weight constructor runs first, so both the default weight and the current
        /// weight are set before the family is stored.
        /// </summary>
        public FontTemplateProperties([NotNull] FontWeight defaultFontWeight, [NotNull] FontFamily fontFamily) : this(defaultFontWeight)
        {
            m_fontFamily = fontFamily;
        }

        private Color m_textColor = Colors.Black;

        [ManuscriptProperty("Text color", Default = "Black")]
        public Color TextColor
        {
            get { return m_textColor; }
            set { UpdateProperty(ref m_textColor, value); }
        }

        /// <summary>
        /// Stays null unless the three-argument constructor or the setter supplies a family.
        /// </summary>
        private FontFamily m_fontFamily;

        [ManuscriptProperty("Font family", VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set { UpdateProperty(ref m_fontFamily, value); }
        }

        private FontStretch m_fontStretch = FontStretches.Normal;

        private Double m_fontSize = 14d;

        [ManuscriptProperty("Font size", Default = "14", VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Size")]
        public double FontSize
        {
            get { return m_fontSize; }
            set { UpdateProperty(ref m_fontSize, value); }
        }

        private FontUnit m_selectedFontUnit;

        [ManuscriptProperty("Font unit", Default = FontUnit.Point, VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Unit")]
        public FontUnit SelectedFontUnit
        {
            get { return m_selectedFontUnit; }
            set { UpdateProperty(ref m_selectedFontUnit, value); }
        }


        private FontStyle m_fontStyle = FontStyles.Normal;

        [ManuscriptProperty("Font style", Default = "Normal", VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Style")]
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { UpdateProperty(ref m_fontStyle, value); }
        }

        private FontWeight m_fontWeight;

        [ManuscriptProperty("Font weight", Default = "Regular", VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Weight")]
        public FontWeight FontWeight
        {
            get { return m_fontWeight; }
            set { UpdateProperty(ref m_fontWeight, value); }
        }

        [ManuscriptProperty("Font strech", Default = "Normal", VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Stretch")]
        public FontStretch FontStretch
        {
            get { return m_fontStretch; }
            set { UpdateProperty(ref m_fontStretch, value); }
        }

        private bool m_uniformMargin;

        [ManuscriptProperty("Uniform margin", Default = true)]
        public bool UniformMargin
        {
            get { return m_uniformMargin; }
            // Turning the flag on copies the Left side to all four sides, e.g. (4,8,8,8) becomes
            // (4,4,4,4). The result is uniform, so the Margin setter does not switch the flag back
            // off. Turning the flag off leaves the margin unchanged.
            set
            {
                UpdateProperty(ref m_uniformMargin, value);
                if (value)
                {
                    this.Margin = new Thickness(this.Margin.Left);
                }
            }
        }

        private Thickness m_margin;

        [ManuscriptProperty("Text margin", Default = "0")]
        public Thickness Margin
        {
            get { return m_margin; }
            // If any side differs from the others, UniformMargin is cleared; e.g. (4,4,4,8) sets
            // it to false. A uniform value is stored but does not set UniformMargin back to true.
            set
            {
                UpdateProperty(ref m_margin, value);
                if (value.Left != value.Right ||
                    value.Right != value.Top ||
                    value.Top != value.Bottom)
                {
                    // one of the margins has changed, so uniform must be false
                    UniformMargin = false;
                }
            }
        }

        #region IPropertyDefault

        /// <summary>
        /// Only FontWeight reports a default; every other name, including null, gives false.
        /// </summary>
        public virtual bool HasDefaultValue(string propertyName)
        {
            return propertyName == nameof(FontWeight);
        }

        /// <summary>
        /// Check HasDefaultValue first: any name other than FontWeight throws
        /// ArgumentOutOfRangeException, carrying that name.
        /// </summary>
        public virtual object GetDefaultValue(string propertyName)
        {
            if (propertyName == nameof(FontWeight))
            {
                return m_defaultFontWeight;
            }
            throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "Property does not have a default.");
        }

        #endregion

        #region Source bindings

        private string m_textColorSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "TextColor" })]
        public string TextColorSource
        {
            get { return m_textColorSource; }
            set { UpdateProperty(ref m_textColorSource, value); }
        }

        private string m_fontSource;
        /// <summary>
        /// One source drives all six font properties, matching the VariableSource = "FontSource" on
        /// each of them.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FontFamily", "FontSize", "SelectedFontUnit", "FontStyle", "FontWeight", "FontStretch" })]
        public string FontSource
        {
            get { return m_fontSource; }
            set { UpdateProperty(ref m_fontSource, value); }
        }

        private string m_uniformMarginSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UniformMargin" })]
        public string UniformMarginSource
        {
            get { return m_uniformMarginSource; }
            set { UpdateProperty(ref m_uniformMarginSource, value); }
        }

        private string m_marginSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Margin" })]
        public string MarginSource
        {
            get { return m_marginSource; }
            set { UpdateProperty(ref m_marginSource, value); }
        }

        #endregion
    }
}
