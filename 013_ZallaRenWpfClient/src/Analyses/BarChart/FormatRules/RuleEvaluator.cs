/*
 * Base for the evaluators: Prepare takes a target to derive any series-wide state, then Evaluate
 * formats single observations by index.
 */
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;
using ObservationValue = ZallaRen.Common.Entities.ObservationValue;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
	public abstract class RuleEvaluator
	{
		public abstract void Prepare(RuleTargetItem target);
		public abstract void Evaluate(RuleTargetItem target, int index, ObservationValue value);
	}
}
