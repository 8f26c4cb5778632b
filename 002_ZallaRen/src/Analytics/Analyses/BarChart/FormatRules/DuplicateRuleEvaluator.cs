/*
 * Highlights chart points whose value occurs more than once in the series. Prepare counts each
 * value from the selector into m_valueCount; Evaluate looks the point's value up there and applies
 * the rule's formatting when the count exceeds one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.BarChart.FormatRules
{
  public class DuplicateRuleEvaluator: RuleEvaluator
  {
    private readonly FormatRuleProperties m_rule;
    private readonly Func<Series, IEnumerable<ObservationValue>> m_valuesFunc;
    private Dictionary<ObservationValue, int> m_valueCount;

    public DuplicateRuleEvaluator( FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> valuesFunc )
    {
      m_rule = rule;
      m_valuesFunc = valuesFunc;
    }

    [MemberNotNull( nameof(m_valueCount) )]
    public override void Prepare( RuleTargetItem target )
    {
      // Keys use ObservationValue's own equality; for values 3, 5, 3 the map holds 3→2 and 5→1, so
      // only the points holding 3 are formatted.
      m_valueCount = m_valuesFunc( target.Series ).Aggregate( new Dictionary<ObservationValue, int>(), ( a, v ) =>
      {
        if( a.TryGetValue( v, out var c ) )
          a[ v ] = c + 1;
        else
          a[ v ] = 1;

        return a;
      } );
    }

    public override void Evaluate( RuleTargetItem target, int index, ObservationValue value )
    {
      // The null check makes Evaluate a no-op if Prepare has not run.
      if( m_valueCount != null && m_valueCount.TryGetValue( value, out var count ) && count > 1 )
      {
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
}
