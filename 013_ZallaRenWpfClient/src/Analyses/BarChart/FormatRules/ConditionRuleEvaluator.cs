/*
 * Formats an observation when it meets a fixed comparison against the rule's Minimum and Maximum,
 * or when it is flagged as a forecast or as missing. Nothing depends on the series as a whole, so
 * Prepare does nothing and each Evaluate call stands alone.
 */
using ObservationValue = ZallaRen.Common.Entities.ObservationValue;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
	public class ConditionRuleEvaluator : RuleEvaluator
	{
		public ConditionRuleEvaluator(FormatRuleProperties rule) { m_rule = rule; }

		public override void Prepare(RuleTargetItem target) { }

		public override void Evaluate(RuleTargetItem target, int index, ObservationValue value)
		{
			var evaluated = false;

			// Minimum is the lower bound for the two range conditions and the single threshold for
			// every one-sided comparison. Maximum is read only by Between and NotBetween.
			switch (m_rule.Condition)
			{
			case ValueCondition.Between:
				// Both bounds are inclusive: with Minimum 5 and Maximum 10, the values 5 and 10
				// match and 10.5 does not.
				evaluated = value.IsMissing == false && (value.Value >= m_rule.Minimum && value.Value <= m_rule.Maximum);
				break;
			case ValueCondition.NotBetween:
				evaluated = value.IsMissing == false && value.Value < m_rule.Minimum || value.Value > m_rule.Maximum;
				break;
			case ValueCondition.Equal:
				evaluated = value.Value == m_rule.Minimum;
				break;
			case ValueCondition.NotEqual:
				evaluated = value.Value != m_rule.Minimum;
				break;
			case ValueCondition.Less:
				evaluated = value.Value < m_rule.Minimum;
				break;
			case ValueCondition.LessEqual:
				evaluated = value.Value <= m_rule.Minimum;
				break;
			case ValueCondition.Greater:
				evaluated = value.Value > m_rule.Minimum;
				break;
			case ValueCondition.GreaterEqual:
				evaluated = value.Value >= m_rule.Minimum;
				break;
			case ValueCondition.IsForecast:
				evaluated = value.IsForecast;
				break;
			case ValueCondition.IsMissing:
				evaluated = value.IsMissing;
				break;
			}

			if (evaluated == false) return;

			if (m_rule.ApplyToBackground) target.ApplyBackground(index, m_rule.Background1);
			if (m_rule.ApplyToForeground) target.ApplyForeground(index, m_rule.Foreground1);
			if (m_rule.IsBold) target.ApplyBold(index);
			if (m_rule.IsItalic) target.ApplyItalic(index);
		}

		private readonly FormatRuleProperties m_rule;
	}
}
