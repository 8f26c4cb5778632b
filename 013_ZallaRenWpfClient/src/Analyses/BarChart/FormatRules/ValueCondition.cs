/*
 * Eleven value conditions: comparisons against bounds or a value, plus missing, forecast and
 * duplicate checks.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules {
    public enum ValueCondition {
        Between,
        NotBetween,
        Equal,
        NotEqual,
        Less,
        LessEqual,
        Greater,
        GreaterEqual,
        IsMissing,
        IsForecast,
        HasDuplicate
    }
}
