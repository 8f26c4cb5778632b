/*
 * Column header template that adds one pinning flag, UseCustomTextAlignment, defaulting to false;
 * CustomColumnTemplateProperties uses it for both header and footer.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class CustomColumnHeaderTemplateProperties : ColumnHeaderTemplateProperties
    {
        private bool m_useCustomTextAlignment;

        [ManuscriptProperty("Use custom text alignment", Default = false, IsPinning = true)]
        public bool UseCustomTextAlignment
        {
            get { return m_useCustomTextAlignment; }
            set { UpdateProperty(ref m_useCustomTextAlignment, value); }
        }

        public CustomColumnHeaderTemplateProperties() { }

        public CustomColumnHeaderTemplateProperties(FontTemplateProperties font) : base(font) { }
    }
}
