/*
 * Range-end kinds read by GradientRuleEvaluator.Prepare; Number falls to its default case.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules {
    public enum RangeValueType {
        Values,
        Number,
        Percent,
        Percentile,
    }
}
