/*
 * Extends the text template with a TextOutput string and an IExpressionContext, both marked as
 * presentation properties, plus a manuscript flag for custom text alignment. TextOutput and
 * UseCustomTextAlignment are stored through UpdateProperty from the base class.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using System.Windows;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class TextProperties : TextTemplateProperties<FontProperties>
    {
        /// <summary>
        /// The base creates a new font object and gives TextAlignment no dynamic default.
        /// </summary>
        public TextProperties() { }
        public TextProperties(TextAlignment? textAlignmentDefault) : base(textAlignmentDefault) { }
        /// <summary>
        /// Lets subclasses pass in their own font object instead of a freshly created one.
        /// </summary>
        protected TextProperties(FontProperties fontProperties, TextAlignment? textAlignmentDefault) : base(fontProperties, textAlignmentDefault) { }

        private string m_textOutput;
        [PresentationProperty]
        public string TextOutput
        {
            get => m_textOutput;
            set => UpdateProperty(ref m_textOutput, value);
        }

        [PresentationProperty]
        public IExpressionContext ExpressionContext { get; set; }

        private bool m_useCustomTextAlignment;
        [ManuscriptProperty("Use custom text alignment", Default = false, IsPinning = true)]
        public bool UseCustomTextAlignment
        {
            get => m_useCustomTextAlignment;
            set => UpdateProperty(ref m_useCustomTextAlignment, value);
        }
    }
}
