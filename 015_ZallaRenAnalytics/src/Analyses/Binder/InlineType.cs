/*
 * Inline kinds with implicit values 0, 1 and 2: Run, Span and LineBreak.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    public enum InlineType
    {
        Run,
        Span,
        LineBreak,
    }
}
