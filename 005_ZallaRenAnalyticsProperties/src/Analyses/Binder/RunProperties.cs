/*
 * Describes a run inline: its text and a nested font group, with the inline kind set to Run.
 */
using ZallaRen.AnalyticsProperties.Analyses.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class RunProperties : InlineProperties
    {
        public RunProperties()
        {
            InlineType = InlineType.Run;
        }

        /// <summary>
        /// Getter-only, so font settings are edited on this one instance.
        /// </summary>
        [ManuscriptNestedProperty]
        public FontProperties Font { get; } = new FontProperties();

        [ManuscriptProperty("Text")]
        public string Text { get => m_text; set => UpdateProperty(ref m_text, value); }

        private string m_text;
    }
}
