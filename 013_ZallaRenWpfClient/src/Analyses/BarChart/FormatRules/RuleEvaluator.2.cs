/*
 * Base for format rules: call Prepare once per target, then Evaluate for each indexed observation.
 */
namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
    public abstract class RuleEvaluator
    {
        public abstract void Prepare(RuleTargetItem target);

        public abstract void Evaluate(RuleTargetItem target, int index, ZallaRen.Common.Entities.ObservationValue value);
    }
}
