/*
 * Holds the editable font settings of a document element: style, weight, stretch, family, size,
 * unit and text color. Each setter forwards to UpdateProperty from PropertyChangedBase. The
 * constructor fixes per-instance defaults for weight, size and family, and the IPropertyDefault
 * methods hand those defaults out by property name. The Manuscript attributes tie six font
 * properties to the FontSource variable reference and name the variable field each one reads, such
 * as "Style" or "Size". The other half of this partial class uses those links when loading from a
 * store.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public abstract partial class FontPropertiesBase : PropertyChangedBase, IPropertyDefault
    {
        /// <summary>
        /// Field initializers run before this body, so the initial weight of Normal is always
        /// replaced by the argument. Current and default values start equal. With no arguments, the
        /// defaults are default(FontWeight), 12.0 and a null family.
        /// </summary>
        protected FontPropertiesBase(
            FontWeight defaultFontWeight = default(FontWeight),
            double defaultFontSize = 12.0,
            FontFamily defaultFontFamily = null)
        {
            m_fontWeight = m_defaultFontWeight = defaultFontWeight;
            m_fontSize = m_defaultFontSize = defaultFontSize;
            m_fontFamily = m_defaultFontFamily = defaultFontFamily;
        }
        /// <summary>
        /// These three readonly defaults are read back only by GetDefaultValue, apart from
        /// HasDefaultValue checking the family.
        /// </summary>
        private readonly FontWeight m_defaultFontWeight;
        private readonly double m_defaultFontSize;
        private readonly FontFamily m_defaultFontFamily;
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontFamily m_fontFamily;
        private FontStretch m_fontStretch = FontStretches.Medium;
        private FontWeight m_fontWeight = FontWeights.Normal;
        private double m_fontSize;
        /// <summary>
        /// Not initialized here, so it starts at FontUnit's zero value. The loader in the other
        /// half sets Point when the store holds nothing and no default is offered.
        /// </summary>
        private FontUnit m_selectedFontUnit;
        private Color m_textColor = Colors.Black;
        private string m_fontSource;
        private string m_textColorSource;

        /// <summary>
        /// VariableSource points at FontSource, and Field names the part of the referenced variable
        /// this property takes. The other five font properties follow the same pattern, each with
        /// its own field.
        /// </summary>
        [ManuscriptProperty("Font style", VariableSource = nameof(FontSource), IsStyle = true)]
        [ManuscriptVariable(Field = "Style")]
        public FontStyle FontStyle
        {
            get
            {
                return m_fontStyle;
            }
            set
            {
                UpdateProperty(ref m_fontStyle, value, nameof(FontStyle));
            }
        }

        [ManuscriptProperty("Font weight", VariableSource = nameof(FontSource), IsStyle = true)]
        [ManuscriptVariable(Field = "Weight")]
        public FontWeight FontWeight
        {
            get
            {
                return m_fontWeight;
            }
            set
            {
                UpdateProperty(ref m_fontWeight, value, nameof(FontWeight));
            }
        }

        [ManuscriptProperty("Font strech", VariableSource = nameof(FontSource), IsStyle = true)]
        [ManuscriptVariable(Field = "Stretch")]
        public FontStretch FontStretch
        {
            get
            {
                return m_fontStretch;
            }
            set
            {
                UpdateProperty(ref m_fontStretch, value, nameof(FontStretch));
            }
        }

        [ManuscriptProperty("Font family", VariableSource = nameof(FontSource), IsStyle = true)]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily FontFamily
        {
            get
            {
                return m_fontFamily;
            }
            set
            {
                UpdateProperty(ref m_fontFamily, value, nameof(FontFamily));
            }
        }

        /// <summary>
        /// The attribute's Default of 12.0 matches the constructor's default size. The loader falls
        /// back to 12 only when no stored value and no IPropertyDefault answer exist.
        /// </summary>
        [ManuscriptProperty("Font size", Default = 12.0, VariableSource = nameof(FontSource), IsStyle = true)]
        [ManuscriptVariable(Field = "Size")]
        public double FontSize
        {
            get
            {
                return m_fontSize;
            }
            set
            {
                UpdateProperty(ref m_fontSize, value, nameof(FontSize));
            }
        }

        [ManuscriptProperty("Font unit", Default = FontUnit.Point, VariableSource = nameof(FontSource), IsStyle = true)]
        [ManuscriptVariable(Field = "Unit")]
        public FontUnit SelectedFontUnit
        {
            get
            {
                return m_selectedFontUnit;
            }
            set
            {
                UpdateProperty(ref m_selectedFontUnit, value, nameof(SelectedFontUnit));
            }
        }

        /// <summary>
        /// Unlike the font properties, TextColor names no VariableSource here. The link runs the
        /// other way, through the VariableTargets on TextColorSource.
        /// </summary>
        [ManuscriptProperty("Text color", Default = "Black", IsStyle = true)]
        public Color TextColor
        {
            get
            {
                return m_textColor;
            }
            set
            {
                UpdateProperty(ref m_textColor, value, nameof(TextColor));
            }
        }
        /// <summary>
        /// Returns true for FontWeight and FontSize always, and for FontFamily only when the
        /// constructor got a non-null family. Every other name, including FontStyle, TextColor and
        /// SelectedFontUnit, returns false, so the loader uses its own fallback for those.
        /// Overrides must keep this in step with GetDefaultValue.
        /// </summary>
        public virtual bool HasDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case "FontWeight":
                    return true;
                case "FontFamily":
                    if (m_defaultFontFamily != null)
                    {
                        return true;
                    }

                    break;
                case "FontSize":
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the boxed constructor default for the three names HasDefaultValue can approve.
        /// Any other name throws, so callers ask HasDefaultValue first. FontFamily can come back
        /// null.
        /// </summary>
        public virtual object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case "FontWeight":
                    return m_defaultFontWeight;
                case "FontFamily":
                    return m_defaultFontFamily;
                case "FontSize":
                    return m_defaultFontSize;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propertyName));
            }
        }
    }
}
