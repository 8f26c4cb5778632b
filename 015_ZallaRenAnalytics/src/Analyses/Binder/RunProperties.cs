/*
 * Describes a run of text in a binder document. The constructor tags it InlineType.Run, and it
 * owns its own FontProperties and a text value that starts null, matching its declared default.
 */
using ZallaRen.Analytics.Document;


namespace ZallaRen.Analytics.Analyses.Binder
{
    public class RunProperties : InlineProperties
    {
        public RunProperties()
        {
            InlineType = InlineType.Run;
        }

        [ManuscriptNestedProperty]
        public FontProperties Font { get; } = new FontProperties();

        private string m_text;

        [ManuscriptProperty("Text", Default = null)]
        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                UpdateProperty(ref m_text, value);
            }
        }
    }
}
