/*
 * Extends the text template with one pinning flag for a custom height.
 */
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// TextDefaultProperties
    /// </summary>
    public class TextDefaultProperties : TextTemplateProperties
    {
        /// <summary>
        /// m_useCustomHeight
        /// </summary>
        private bool m_useCustomHeight;

        /// <summary>
        /// UseCustomHeight
        /// </summary>
        [ManuscriptProperty("Use custom height", Default = false, IsPinning = true)]
        public bool UseCustomHeight
        {
            // Only the flag is stored here; the inherited Height keeps its own value either way.
            get { return m_useCustomHeight; }
            set { UpdateProperty(ref m_useCustomHeight, value, "UseCustomHeight"); }
        }
    }
}
