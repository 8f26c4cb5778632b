/*
 * Binder layout: Square (zero), or one, two or three columns.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    public enum LayoutMode
    {
        Square = 0,
        SingleColumn = 1,
        TwoColumns = 2,
        ThreeColumns = 3
    }
}
