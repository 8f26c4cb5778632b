/*
 * Ornament kinds with explicit codes 0 to 7, from TextBox to Arrow.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum OrnamentType
    {
        TextBox = 0,
        Line = 1,
        LegendLabel = 2,
        ValueLabel = 3,
        ObservationLabel = 4,
        Legend = 5,
        RangeObservationLabel = 6,
        Arrow = 7
    }
}
