/*
 * Axis placement: Top or Bottom.
 */
namespace ZallaRen.WpfClient.BarChart
{
    public enum AxisLocation
    {
        Top,
        Bottom
    }
}
