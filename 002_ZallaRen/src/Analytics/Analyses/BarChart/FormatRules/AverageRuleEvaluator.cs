/*
 * Marks chart points whose value lies on a chosen side of the series mean, optionally offset by
 * one, two or three standard deviations. Prepare reads the series through the supplied value
 * selector and fixes the comparison as a closure in m_eval. Evaluate then tests each point against
 * that closure and applies the rule's colors, bold and italic. Prepare must run for a target
 * before Evaluate; until then m_eval is null and nothing is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Analyses.BarChart.FormatRules
{
  public class AverageRuleEvaluator: RuleEvaluator
  {
    /// <summary>
    /// Stays null when the rule's AverageType matches no case in Prepare, which makes Evaluate a
    /// no-op.
    /// </summary>
    private Func<double, bool> m_eval;
    public AverageRuleEvaluator( FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> values )
    {
      Rule = rule;
      Values = values;
    }

    private FormatRuleProperties Rule
    {
      get;
    }

    private Func<Series, IEnumerable<ObservationValue>> Values
    {
      get;
    }

    /// <summary>
    /// The mean and threshold are computed once per series, so Evaluate only compares. The standard
    /// deviation is computed only for the deviation cases. Example: mean 10 and deviation 2 with
    /// AboveSecond marks values above 14.
    /// </summary>
    public override void Prepare( RuleTargetItem target )
    {
      // Materialized once so the same array backs both the mean and the standard deviation, and
      // its length bounds both ranges.
      var values = Values( target.Series ).ToArray();
      var vector = new ObservationValueCollection( values, 0 );
      var mean = FormulaFunctions.Mean( vector, 0, values.Length );
      double GetSTdDev()
      {
        return FormulaFunctions.StdDev( vector, 0, values.Length ).Value;
      }

      switch( Rule.AverageType )
      {
        case AverageType.Above:
          // The plain cases compare strictly or inclusively against the mean: with mean 10, Above
          // rejects 10 and AboveOrEqual accepts it.
          m_eval = v => v > mean.Value;
          break;
        case AverageType.Below:
          m_eval = v => v < mean.Value;
          break;
        case AverageType.AboveOrEqual:
          m_eval = v => v >= mean.Value;
          break;
        case AverageType.BelowOrEqual:
          m_eval = v => v <= mean.Value;
          break;
        case AverageType.AboveFirst:
          var m_upper = mean.Value + GetSTdDev();
          m_eval = v => v > m_upper;
          break;
        case AverageType.BelowFirst:
          var m_lower = mean.Value - GetSTdDev();
          m_eval = v => v < m_lower;
          break;
        case AverageType.AboveSecond:
          var m_doubleUpper = mean.Value + GetSTdDev() * 2;
          m_eval = v => v > m_doubleUpper;
          break;
        case AverageType.BelowSecond:
          var m_doubleLower = mean.Value - GetSTdDev() * 2;
          m_eval = v => v < m_doubleLower;
          break;
        case AverageType.AboveThird:
          var m_tripleUpper = mean.Value + GetSTdDev() * 3;
          m_eval = v => v > m_tripleUpper;
          break;
        case AverageType.BelowThird:
          var m_tripleLower = mean.Value - GetSTdDev() * 3;
          m_eval = v => v < m_tripleLower;
          break;
      }
    }

    public override void Evaluate( RuleTargetItem target, int index, ObservationValue value )
    {
      // Missing points are never formatted, whatever the threshold.
      if( m_eval == null || value.IsMissing )
        return;
      if( !m_eval( value.Value ) )
        return;

      if( Rule.ApplyToBackground )
        target.ApplyBackground( index, Rule.Background1 );
      if( Rule.ApplyToForeground )
        target.ApplyForeground( index, Rule.Foreground1 );

      if( Rule.IsBold )
        target.ApplyBold( index );

      if( Rule.IsItalic )
        target.ApplyItalic( index );
    }
  }
}
