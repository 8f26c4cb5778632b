/*
 * Marks an inline as a line break by fixing InlineType in the constructor, and adds no properties
 * of its own.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.Binder;
using ZallaRen.Analytics.Analyses.CommonProperties;
namespace ZallaRen.Analytics.Analyses.Binder
{
    public class LineBreakProperties : InlineProperties
    {
        public LineBreakProperties()
        {
            InlineType = InlineType.LineBreak;
        }
    }
}
