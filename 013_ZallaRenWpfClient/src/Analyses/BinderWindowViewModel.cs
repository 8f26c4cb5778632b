/*
 * Three enumerations of display options: legend placement, the layout of legend entries, and the
 * style used to paint colors.
 */
namespace ZallaRen.WpfClient.Analyses
{
    public enum LegendLocation
    {
        Top,
        Left,
        Right,
        Bottom
    }
    public enum LegendLayoutMode
    {
        MultipleColumns,
        OneColumn,
        Flow
    }
    public enum ColorDrawingStyle
    {
        Solid,
        Gradient,
        Radial
    }
}
