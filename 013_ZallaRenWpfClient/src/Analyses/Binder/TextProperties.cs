/*
 * Text block settings built on the height template: a custom-height flag, a Show flag and a nested
 * document holding the content. Both flags start false, matching their attributes.
 */
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// ChartText
    /// </summary>
    public class TextProperties : TextTemplateProperties
    {
        /// <summary>
        /// m_useCustomHeight
        /// </summary>
        private bool m_useCustomHeight;

        /// <summary>
        /// m_show
        /// </summary>
        private bool m_show;

        /// <summary>
        /// UseCustomHeight
        /// </summary>
        [ManuscriptProperty("Use custom fixed height", Default = false, IsPinning = true)]
        public bool UseCustomHeight
        {
            // Stored apart from the inherited Height, which keeps its value whether this is set or
            // not.
            get { return m_useCustomHeight; }
            set { UpdateProperty(ref m_useCustomHeight, value, "UseCustomHeight"); }
        }

        /// <summary>
        /// Show
        /// </summary>
        [ManuscriptProperty("Show", Default = false)]
        public bool Show
        {
            // Starts false, so a new instance reports hidden until this is set.
            get { return m_show; }
            set { UpdateProperty(ref m_show, value, "Show"); }
        }
        /// <summary>
        /// Content
        /// </summary>
        [ManuscriptNestedProperty]
        // ReSharper disable once MemberCanBePrivate.Global
        public DocumentProperties Content { get; } =new DocumentProperties();
    }
}
