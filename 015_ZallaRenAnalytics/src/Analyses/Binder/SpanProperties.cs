/*
 * Describes a span inline. It is tagged InlineType.Span and owns its own font and an ordered
 * Channels collection of inline children, so a span can hold runs or further spans.
 */
using System.Collections.ObjectModel;
using System.Windows.Documents;
using ZallaRen.Analytics.Document;


namespace ZallaRen.Analytics.Analyses.Binder
{
    public class SpanProperties : InlineProperties
    {
        public SpanProperties()
        {
            InlineType = InlineType.Span;
        }

        [ManuscriptNestedProperty]
        public FontProperties Font { get; } = new FontProperties();

        [ManuscriptChannelsProperty]
        public ObservableCollection<InlineProperties> Channels { get; } = new ObservableCollection<InlineProperties>();
    }
}
