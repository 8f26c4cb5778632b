/*
 * Text attached to a presentation: the inherited Height, a pinning UseCustomHeight flag and a Show
 * flag, both false initially. It also owns a nested DocumentProperties, created once and never
 * replaced.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.AnalyticsProperties.Analyses.Binder;

    public class TextProperties : TextTemplateProperties
    {
        private bool m_useCustomHeight;
        private bool m_show;

        [ManuscriptProperty("Use custom fixed height", Default = false, IsPinning = true)]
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

        [ManuscriptProperty("Show", Default = false)]
        public bool Show
        {
            get
            {
                return m_show;
            }

            set
            {
                UpdateProperty(ref m_show, value);
            }
        }

        /// <summary>
        /// Get-only with an initializer, so each TextProperties owns exactly one DocumentProperties
        /// for its lifetime.
        /// </summary>
        [ManuscriptNestedProperty]
        public DocumentProperties Content { get; } = new DocumentProperties();
    }
}
