/*
 * One piece of dynamic text, rendered by GetText in a context, with its parsed text, output and
 * flags for error and new-line handling.
 */
namespace ZallaRen.Analytics.DynamicText
{
    public interface IDynamicTextItem
    {
        string GetText(IExpressionContext context);
        string TextOutput { get; set; }
        ParsedText DynamicText { get; set; }
        bool AlwaysEmptyIfError { get; }
        bool RemoveNewLines { get; }

        IExpressionContext CreateContext(IExpressionContext parentContext);
    }
}
