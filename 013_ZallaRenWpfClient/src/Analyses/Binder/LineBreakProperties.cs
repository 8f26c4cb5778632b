/*
 * Inline line break: the constructor sets InlineType to LineBreak in place of the attribute's Run
 * default.
 */
#nullable enable

using ZallaRen.Analytics.Document;


namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class LineBreakProperties : InlineProperties
    {
        public LineBreakProperties() => InlineType = InlineType.LineBreak;
    }
}
