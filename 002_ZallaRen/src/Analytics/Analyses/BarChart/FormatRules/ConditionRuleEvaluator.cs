/*
 * Formats a chart point when its value meets a fixed condition from the rule; there is no
 * per-series state, so Prepare does nothing and each call to Evaluate stands alone.
 */
using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.BarChart.FormatRules
{
  public class ConditionRuleEvaluator: RuleEvaluator
  {
    private readonly FormatRuleProperties m_rule;

    public ConditionRuleEvaluator( FormatRuleProperties rule )
    {
      m_rule = rule;
    }

    public override void Prepare( RuleTargetItem target ) { }

    public override void Evaluate( RuleTargetItem target, int index, ObservationValue value )
    {
      bool success;
      switch( m_rule.Condition )
      {
        case ValueCondition.Between:
          // Both bounds are inclusive: with Minimum 10 and Maximum 20, values 10 and 20 both pass.
          success = !value.IsMissing && value.Value >= m_rule.Minimum && value.Value <= m_rule.Maximum;
          break;
        case ValueCondition.NotBetween:
          success = !value.IsMissing && value.Value < m_rule.Minimum || value.Value > m_rule.Maximum;
          break;
        case ValueCondition.Equal:
          // For single-bound conditions Minimum is the only operand; Maximum is read only by the
          // two range conditions.
          success = value.Value == m_rule.Minimum;
          break;
        case ValueCondition.NotEqual:
          success = value.Value != m_rule.Minimum;
          break;
        case ValueCondition.Less:
          success = value.Value < m_rule.Minimum;
          break;
        case ValueCondition.LessEqual:
          success = value.Value <= m_rule.Minimum;
          break;
        case ValueCondition.Greater:
          success = value.Value > m_rule.Minimum;
          break;
        case ValueCondition.GreaterEqual:
          success = value.Value >= m_rule.Minimum;
          break;
        // These two test flags on the observation rather than its number.
        case ValueCondition.IsForecast:
          success = value.IsForecast;
          break;
        case ValueCondition.IsMissing:
          success = value.IsMissing;
          break;
        default:
          // An unrecognized condition never matches, so no formatting is applied.
          success = false;
          break;
      }

      // Background, foreground, bold and italic are applied independently, each only when the rule
      // enables it.
      if( !success )
        return;

      if( m_rule.ApplyToBackground )
        target.ApplyBackground( index, m_rule.Background1 );
      if( m_rule.ApplyToForeground )
        target.ApplyForeground( index, m_rule.Foreground1 );

      if( m_rule.IsBold )
        target.ApplyBold( index );

      if( m_rule.IsItalic )
        target.ApplyItalic( index );
    }
  }
}
