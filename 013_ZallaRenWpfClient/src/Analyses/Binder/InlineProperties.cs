/*
 * Abstract base for inline content that adds an InlineType to OrderedChannelPropertiesBase;
 * LineBreakProperties, for one, sets its own type in its constructor.
 */
#nullable enable

using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.CommonProperties;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public abstract class InlineProperties : OrderedChannelPropertiesBase
    {
        private InlineType m_inlineType;

        [ManuscriptProperty("Inline type", Default = InlineType.Run)]
        public InlineType InlineType
        {
            get => m_inlineType;
            set => UpdateProperty(ref m_inlineType, value);
        }
    }
}
