/*
 * Highlights the values that rank in the top or bottom N of a series, where N is a count or a
 * percentage. Prepare must run for a target first. It sorts the series' non-missing values, picks
 * a cutoff value and stores a comparison in m_eval. Evaluate then tests each observation against
 * that comparison and styles the matching indexes.
 */
using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.BarChart.FormatRules
{
    public class RankRuleEvaluator : RuleEvaluator
    {
        /// <summary>
        /// This comparison is shared from Prepare to Evaluate, so it holds only the most recently
        /// prepared target.
        /// </summary>
        Func<Double, Boolean> m_eval;

        public RankRuleEvaluator(FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> values)
        {
            Rule = rule;
            Values = values;
        }

        FormatRuleProperties Rule { get; }

        Func<Series, IEnumerable<ObservationValue>> Values { get; }

        public override void Prepare(RuleTargetItem target)
        {
            var values = Values(target.Series).Where(v => !v.IsMissing).Select(v => v.Value).ToArray();

            if (values.Length == 0)
            {
                m_eval = _ => false;
            }
            else
            {
                Array.Sort(values);

                // In percent mode, Minimum is clamped to 0–100, that share of the count is
                // truncated, one is subtracted, and the result is floored at 0. So 25% of 10
                // values gives index 1, and 0% still gives index 0. In count mode, Minimum is
                // clamped to between 1 and the count, then one is subtracted, so 3 of 10 gives
                // index 2.
                var cutoffIndex = Rule.IsRankPercent ? Math.Max(0, (Int32)((Math.Min(100.0, Math.Max(0.0, Rule.Minimum)) / 100.0) * values.Length) - 1)
                                                     : Math.Min(values.Length, Math.Max(1, (Int32)Rule.Minimum)) - 1;
                // For Top, the index is mirrored from the high end, so index 1 of 10 becomes 8,
                // the second-largest value.
                cutoffIndex = Rule.RankType == RankType.Top ? (values.Length - cutoffIndex - 1) : cutoffIndex;

                var cutoff = values[cutoffIndex];

                // Values equal to the cutoff also match, so ties can mark more than N items.
                m_eval = Rule.RankType == RankType.Top ? (v => v >= cutoff)
                                                       : (v => v <= cutoff);
            }
        }

        public override void Evaluate(RuleTargetItem target, Int32 index, ObservationValue value)
        {
            // This is null until Prepare has run, and in that case nothing is applied.
            if (m_eval == null)
            {
                return;
            }
            if (value.IsMissing)
            {
                return;
            }

            if (!m_eval(value.Value))
            {
                return;
            }

            if (Rule.ApplyToBackground)
            {
                target.ApplyBackground(index, Rule.Background1);
            }

            if (Rule.ApplyToForeground)
            {
                target.ApplyForeground(index, Rule.Foreground1);
            }

            if (Rule.IsBold)
            {
                target.ApplyBold(index);
            }

            if (Rule.IsItalic)
            {
                target.ApplyItalic(index);
            }
        }
    }
}
