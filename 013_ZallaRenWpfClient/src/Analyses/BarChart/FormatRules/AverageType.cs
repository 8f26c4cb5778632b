/*
 * Ten AverageType choices, in above/below pairs: plain, or-equal, and First, Second and Third
 * variants.
 */
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules {
    public enum AverageType
    {
        Above,
        Below,
        AboveOrEqual,
        BelowOrEqual,
        AboveFirst,
        BelowFirst,
        AboveSecond,
        BelowSecond,
        AboveThird,
        BelowThird
    }
}
