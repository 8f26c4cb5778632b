/*
 * Base settings for a piece of chart text: a mode, the text itself, an alignment and a nested font
 * object that is fixed for the object's lifetime. Through IPropertyDefault it can also report a
 * per-instance default for TextAlignment, chosen by the constructor. No other property name has
 * such a default at this level.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System;
using System.Windows;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public enum TextMode
    {
        Default,
        Custom,
        None,
        Logo
    }

    public class TextTemplateProperties<TFontProperties> : PropertyChangedBase, IPropertyDefault
        where TFontProperties : FontTemplateProperties, new()
    {
        /// <summary>
        /// Readonly. It is never null when the parameterless or the alignment-only constructor is
        /// used, because both create one through the new() constraint.
        /// </summary>
        private readonly TFontProperties m_font;
        private readonly TextAlignment? m_textAlignmentDefault;
        private TextMode m_textMode = TextMode.Default;
        private string m_text;
        private TextAlignment m_textAlignment = TextAlignment.Left;
        
        public TextTemplateProperties() : this(new TFontProperties(), null)
        {
        }

        protected TextTemplateProperties(TextAlignment? textAlignmentDefault) : this(new TFontProperties(), textAlignmentDefault)
        {
        }

        protected TextTemplateProperties(TFontProperties fontProperties, TextAlignment? textAlignmentDefault)
        {
            m_font = fontProperties;
            m_textAlignmentDefault = textAlignmentDefault;
        }

        [ManuscriptProperty("Text mode", Default = TextMode.Default)]
        public TextMode TextMode
        {
            get { return m_textMode; }
            set { UpdateProperty(ref m_textMode, value); }
        }

        [ManuscriptProperty("Text")]
        public string Text
        {
            get { return m_text; }
            set { UpdateProperty(ref m_text, value); }
        }

        [ManuscriptNestedProperty]
        [ActualProperty]
        public TFontProperties Font => m_font;

        [ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
        public TextAlignment TextAlignment
        {
            get { return m_textAlignment; }
            set { UpdateProperty(ref m_textAlignment, value); }
        }

        /// <summary>
        /// Callers should ask here before calling GetDefaultValue, which throws
        /// ArgumentOutOfRangeException whenever this returns false.
        /// </summary>
        public virtual bool HasDefaultValue(string propertyName)
        {
            if (propertyName == nameof(TextAlignment))
            {
                return m_textAlignmentDefault.HasValue;
            }

            return false;
        }

        /// <summary>
        /// Example: built with Center, a call for "TextAlignment" returns Center. Built with null,
        /// the same call throws, as does a call with any other name.
        /// </summary>
        public virtual object GetDefaultValue(string propertyName)
        {
            if (propertyName == nameof(TextAlignment))
            {
                if (!m_textAlignmentDefault.HasValue)
                {
                    throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "Property does not have a dynamic default.");
                }

                return m_textAlignmentDefault.Value;
            }
            
            throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "Property does not have a dynamic default.");
        }
    }
}
