using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// Run
    /// </summary>
    public class RunProperties : InlineProperties
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="RunProperties" /> class.
        /// </summary>
        public RunProperties()
        {
            // Marks this inline as a run so consumers can tell it from a span.
            InlineType = InlineType.Run;
        }

        /// <summary>
        /// Font
        /// </summary>
        [ManuscriptNestedProperty]
        public FontProperties Font { get; } = new FontProperties();

        /// <summary>
        /// m_text
        /// </summary>
        private string m_text;
        /// <summary>
        /// Text
        /// </summary>
        [ManuscriptProperty("Text", Default = null)]
        public string Text
        {
            // Null is the recorded default, so an unset run carries no text rather than an empty
            // string.
            get { return m_text; }
            set { UpdateProperty(ref m_text, value, "Text"); }
        }

    }
}
