/*
 * Lists the five format rule kinds, including None.
 */
namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules {
    public enum RuleType {
        None,
        Range,
        Condition,
        Rank,
        Average
    }
}
