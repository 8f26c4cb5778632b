/*
 * Colors chart points along a gradient between two rule colors, according to where each value
 * falls in a range. Prepare resolves the range ends from the series, either as fixed numbers, the
 * series extremes, a percent of the span or a percentile. It then builds one interpolating
 * function per enabled channel, so Evaluate only calls those functions. The static helpers take
 * plain value sequences and need no evaluator instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.BarChart.FormatRules
{
  public class GradientRuleEvaluator: RuleEvaluator
  {
    private readonly FormatRuleProperties m_rule;
    private readonly Func<Series, IEnumerable<ObservationValue>> m_values;
    private Func<ObservationValue, GradientColor> m_background;
    private Func<ObservationValue, GradientColor> m_foreground;

    public GradientRuleEvaluator( FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> values )
    {
      m_rule = rule;
      m_values = values;
    }

    public override void Prepare( RuleTargetItem target )
    {
      var minimum = GetMinimum( target.Series );
      var maximum = GetMaximum( target.Series );
      var diff = maximum - minimum;
      Func<Color, Color, Func<ObservationValue, GradientColor>> createFunc = ( start, end ) =>
      {
        // Per-channel differences are signed ints, so a channel may fade down as well as up.
        var stepA = end.A - start.A;
        var stepR = end.R - start.R;
        var stepG = end.G - start.G;
        var stepB = end.B - start.B;
        return v =>
        {
          if( v.IsMissing )
            return default;
          // With AlwaysApplyRule, values outside the range clamp to the end colors; without it
          // they get the default color, which GraphTargetItem ignores as null.
          if( m_rule.AlwaysApplyRule )
          {
            if( v.Value >= maximum )
              return new GradientColor( end );
            if( v.Value <= minimum )
              return new GradientColor( start );
          }
          else if( v.Value < minimum || v.Value > maximum )
            return default;

          // A zero-width range cannot be divided, so any in-range value gets the end color.
          if( diff == 0 )
            return new GradientColor( end );

          // Linear blend: with minimum 0, maximum 10 and red running from 0 to 200, value 5 gives
          // f3 0.5 and red 100.
          var f3 = ( v.Value - minimum ) / diff;
          return new GradientColor( Color.FromArgb(
            (byte)Math.Round( start.A + ( f3 * stepA ) ),
            (byte)Math.Round( start.R + ( f3 * stepR ) ),
            (byte)Math.Round( start.G + ( f3 * stepG ) ),
            (byte)Math.Round( start.B + ( f3 * stepB ) ) ) );
        };
      };

      // Only each pair's StartColor is used as a gradient end.
      m_background = m_rule.ApplyToBackground ? createFunc( m_rule.Background1.StartColor, m_rule.Background2.StartColor ) : default;
      m_foreground = m_rule.ApplyToForeground ? createFunc( m_rule.Foreground1.StartColor, m_rule.Foreground2.StartColor ) : default;
    }

    public override void Evaluate( RuleTargetItem target, int index, ObservationValue value )
    {
      if( m_background != default && m_rule.ApplyToBackground )
        target.ApplyBackground( index, m_background( value ) );
      if( m_foreground != default && m_rule.ApplyToForeground )
        target.ApplyForeground( index, m_foreground( value ) );
    }

    internal static double GetPercentValue( IEnumerable<ObservationValue> values, double percent )
    {
      percent = Math.Min( 100, Math.Max( 0, percent ) );
      var ( min, max ) = GetMinMax( values );
      var diff = max - min;

      // Percent is clamped to 0..100 and taken of the span of non-missing values: minimum 10,
      // maximum 30 and 25 percent give 15.
      return min + ( percent / 100 * diff );
    }

    internal static double GetPercentileValue( IEnumerable<ObservationValue> values, double percentile )
    {
      percentile = Math.Min( 100, Math.Max( 0, percentile ) );
      var arr = values.Where( v => !v.IsMissing ).Select( v => v.Value ).ToArray();
      if( arr.Length == 0 )
        return double.NaN;

      Array.Sort( arr );
      // Nearest-rank on the sorted non-missing values: for 1, 3, 5, 7, 9 the 50th percentile
      // rounds 0.5 × 4 to index 2, giving 5.
      var index = (int)Math.Round( ( percentile / 100 ) * ( arr.Length - 1 ) );
      return arr[ index ];
    }

    internal static ( double, double ) GetMinMax( IEnumerable<ObservationValue> values )
    {
      // With no non-missing values the pair stays (double.MaxValue, double.MinValue).
      var min = double.MaxValue;
      var max = double.MinValue;
      foreach( var v in values.Where( v => !v.IsMissing ) )
      {
        min = Math.Min( min, v.Value );
        max = Math.Max( max, v.Value );
      }

      return ( min, max );
    }

    private double GetMinimum( Series series )
    {
      switch( m_rule.MinimumType )
      {
        case RangeValueType.Values:
          return m_values( series ).Aggregate( double.MaxValue, ( c, v ) => v.IsMissing ? c : Math.Min( c, v.Value ) );
        case RangeValueType.Percent:
          return GetPercentValue( m_values( series ), m_rule.Minimum );
        case RangeValueType.Percentile:
          return GetPercentileValue( m_values( series ), m_rule.Minimum );
        default:
          // Any other range type uses the rule's number as given.
          return m_rule.Minimum;
      }
    }

    private double GetMaximum( Series series )
    {
      switch( m_rule.MaximumType )
      {
        case RangeValueType.Values:
          return m_values( series ).Aggregate( double.MinValue, ( c, v ) => v.IsMissing ? c : Math.Max( c, v.Value ) );
        case RangeValueType.Percent:
          return GetPercentValue( m_values( series ), m_rule.Maximum );
        case RangeValueType.Percentile:
          return GetPercentileValue( m_values( series ), m_rule.Maximum );
        default:
          return m_rule.Maximum;
      }
    }
  }
}
