using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using System.Windows;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class CopyrightTemplateProperties : TextTemplateProperties<FontTemplateProperties>
    {
        private string? m_textOutput;

        public CopyrightTemplateProperties() : base(TextAlignment.Right) { }

        protected CopyrightTemplateProperties(FontTemplateProperties font) : base(font, TextAlignment.Right) { }

        [PresentationProperty]
        public string? TextOutput
        {
            get => m_textOutput;
            set => UpdateProperty(ref m_textOutput, value);
        }

        /// <summary>
        /// A plain auto-property, so unlike TextOutput a change here makes no UpdateProperty call.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext? ExpressionContext { get; set; }

        public override bool HasDefaultValue(string propertyName)
        {
            // HasDefaultValue and GetDefaultValue must agree: both single out TextMode and pass
            // every other property name to the base class.
            if (propertyName == nameof(TextMode)) return true;
            return base.HasDefaultValue(propertyName);
        }
        public override object GetDefaultValue(string propertyName)
        {
            if (propertyName == nameof(TextMode)) return TextMode.Logo;
            return base.GetDefaultValue(propertyName);
        }
    }
}
