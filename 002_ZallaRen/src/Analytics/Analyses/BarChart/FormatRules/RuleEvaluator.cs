/*
 * This is the format-rule contract: Prepare runs once per target, then Evaluate runs for each
 * observation index.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.BarChart.FormatRules
{
    public abstract class RuleEvaluator
    {
        public abstract void Prepare(RuleTargetItem target);

        public abstract void Evaluate(RuleTargetItem target, int index, ObservationValue value);
    }
}
