/*
 * Chooses where axes sit; Both is the bitwise union Header | Footer, so 3.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    public enum AxisLocation
    {
        None = 0,
        Header = 1,
        Footer = 2,
        Both = Header | Footer,
        Default = 4
    }
}
