/*
 * Concrete text settings over a FontProperties font. They add a presentation-only output string,
 * an expression context, and a pinning flag for custom text alignment.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using System.Windows;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class TextProperties : TextTemplateProperties<FontProperties>
    {
        private string m_textOutput;
        private bool m_useCustomTextAlignment;

        /// <summary>
        /// Leaves TextAlignment without a dynamic default, since the base constructor it reaches
        /// passes null.
        /// </summary>
        public TextProperties()
        {
        }
        
        public TextProperties(TextAlignment? textAlignmentDefault) : base(textAlignmentDefault)
        {
        }

        protected TextProperties(FontProperties fontProperties, TextAlignment? textAlignmentDefault) : base(fontProperties, textAlignmentDefault)
        {
        }

        [PresentationProperty]
        public string TextOutput
        {
            get { return m_textOutput; }
            set { UpdateProperty(ref m_textOutput, value); }
        }

        /// <summary>
        /// Unlike the other properties, this auto-property skips UpdateProperty, so assigning it
        /// does not go through the shared setter path.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get;
            set;
        }

        [ManuscriptProperty("Use custom text alignment", Default = false, IsPinning = true)]
        public bool UseCustomTextAlignment
        {
            get { return m_useCustomTextAlignment; }
            set { UpdateProperty(ref m_useCustomTextAlignment, value); }
        }
    }
}
