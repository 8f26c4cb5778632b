/*
 * Describes a span inline: a nested font group plus a list of child inlines, with the inline kind
 * set to Span.
 */
using System;
using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class SpanProperties : InlineProperties
    {
        public SpanProperties()
        {
            InlineType = InlineType.Span;
        }

        [ManuscriptNestedProperty]
        public FontProperties Font { get; } = new FontProperties();

        /// <summary>
        /// Getter-only, so child inlines are added or removed in place.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<InlineProperties> Channels { get; } = new ObservableCollection<InlineProperties>();
    }
}
