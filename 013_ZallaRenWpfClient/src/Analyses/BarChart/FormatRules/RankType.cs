/*
 * Top or Bottom; RankRuleEvaluator chooses which end of the sorted values it formats.
 */
namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
    public enum RankType {
        Top,
        Bottom
    }
}
