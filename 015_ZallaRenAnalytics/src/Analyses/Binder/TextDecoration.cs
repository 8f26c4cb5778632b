/*
 * A single text decoration choice, not combinable flags; None is zero.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    public enum TextDecoration
    {
        None = 0,
        Underline = 1,
        Strikethrough = 2,
        Baseline = 3,
        OverLine = 4
    }
}
