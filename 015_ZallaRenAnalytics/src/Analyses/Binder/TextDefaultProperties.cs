/*
 * Adds a pinning UseCustomHeight flag, false by default, to the text template's Height setting;
 * the inherited Height validation still applies.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.AnalyticsProperties.Analyses.Binder;

    public class TextDefaultProperties : TextTemplateProperties
    {
        private bool m_useCustomHeight;

        [ManuscriptProperty("Use custom height", Default = false, IsPinning = true)]
        public bool UseCustomHeight
        {
            get
            {
                return m_useCustomHeight;
            }

            set
            {
                UpdateProperty(ref m_useCustomHeight, value);
            }
        }
    }
}
