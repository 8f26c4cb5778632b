/*
 * Holds the shared settings of a text element: mode, text, alignment and a nested font object. The
 * font object is fixed at construction, either passed in or made with new TFontProperties(), and
 * Font exposes it read-only. Through IPropertyDefault, callers ask whether a property has a
 * dynamic default. Only TextAlignment can have one, and only when the constructor was given a
 * non-null alignment default.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System;
using System.Windows;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class TextTemplateProperties<TFontProperties> : PropertyChangedBase, IPropertyDefault where TFontProperties : FontTemplateProperties, new()
    {
        /// <summary>
        /// Assigned once in the constructor, so Font always returns the same instance.
        /// </summary>
        private readonly TFontProperties m_font;
        /// <summary>
        /// Null means TextAlignment has no dynamic default; HasDefaultValue and GetDefaultValue
        /// both read it.
        /// </summary>
        private readonly TextAlignment? m_textAlignmentDefault;

        /// <summary>
        /// Passes no alignment default, so HasDefaultValue(nameof(TextAlignment)) returns false for
        /// instances built this way.
        /// </summary>
        public TextTemplateProperties() : this(new TFontProperties(), default(TextAlignment?)) { }
        protected TextTemplateProperties(TextAlignment? textAlignmentDefault) : this(new TFontProperties(), textAlignmentDefault) { }
        protected TextTemplateProperties(TFontProperties fontProperties, TextAlignment? textAlignmentDefault)
        {
            m_font = fontProperties;
            m_textAlignmentDefault = textAlignmentDefault;
        }

        private TextMode m_textMode;
        [ManuscriptProperty("Text mode", Default = TextMode.Default)]
        public TextMode TextMode
        {
            get => m_textMode;
            set => UpdateProperty(ref m_textMode, value);
        }

        private string m_text;
        [ManuscriptProperty("Text")]
        public string Text
        {
            get => m_text;
            set => UpdateProperty(ref m_text, value);
        }

        [ManuscriptNestedProperty]
        [ActualProperty]
        public TFontProperties Font => m_font;

        private TextAlignment m_textAlignment;
        [ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
        public TextAlignment TextAlignment
        {
            get => m_textAlignment;
            set => UpdateProperty(ref m_textAlignment, value);
        }

        #region IPropertyDefault

        /// <summary>
        /// Returns true only for "TextAlignment" when a default was supplied, for example Center
        /// from TitleTemplateProperties. Any other name, including null, falls to default and
        /// returns false.
        /// </summary>
        public virtual bool HasDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(TextAlignment):
                    return m_textAlignmentDefault.HasValue;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check HasDefaultValue first. Every name for which it returns false throws
        /// ArgumentOutOfRangeException here, so this method never returns null.
        /// </summary>
        public virtual object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(TextAlignment):
                    if (!m_textAlignmentDefault.HasValue)
                    {
                        throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "Property does not have a dynamic default.");
                    }
                    return m_textAlignmentDefault.Value;

                default:
                    throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "Property does not have a dynamic default.");
            }
        }

        #endregion
    }
}
