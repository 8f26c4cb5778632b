using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// Span
    /// </summary>
    public class SpanProperties : InlineProperties
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="SpanProperties" /> class.
        /// </summary>
        public SpanProperties()
        {
            // Marks this inline as a span; unlike a run it holds child inlines in Channels rather
            // than text.
            InlineType = InlineType.Span;
        }
        /// <summary>
        /// Font
        /// </summary>
        [ManuscriptNestedProperty]
        public FontProperties Font { get; } = new FontProperties();
        /// <summary>
        /// Channels
        /// </summary>
        [ManuscriptChannelsProperty]
        // ReSharper disable once EventNeverSubscribedTo.Global
        public ObservableCollection<InlineProperties> Channels { get; } = new ObservableCollection<InlineProperties>();

    }
}
