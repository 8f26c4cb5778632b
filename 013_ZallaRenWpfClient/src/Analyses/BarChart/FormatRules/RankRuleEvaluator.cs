/*
 * Formats the top or bottom values of a series. Prepare finds one cutoff value from a count or a
 * percent of the sorted non-missing values. Evaluate tests each observation against that stored
 * cutoff, so Prepare must run first. Matching observations get the rule's first background and
 * foreground colors, and bold or italic as set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules {
    public class RankRuleEvaluator : RuleEvaluator {
        private Func<double, bool> m_eval;

        public RankRuleEvaluator(FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> values) {
            Rule = rule;
            Values = values;
        }

        private FormatRuleProperties Rule { get; }
        private Func<Series, IEnumerable<ObservationValue>> Values { get; }

        public override void Prepare(RuleTargetItem target) {
            var sortedData = Values(target.Series).Where(v => !v.IsMissing).Select(v => v.Value).ToArray();
            if (sortedData.Length == 0) {
                // With no values, nothing matches.
                m_eval = _ => false;
                return;
            }
            Array.Sort(sortedData);
            // Position in ascending order. Percent 20 of 10 values gives 2 - 1 = 1, and a count of
            // 3 gives 2. The count is held within 1..length.
            int index = Rule.IsRankPercent ? Math.Max(0, (int)(Math.Min(100.0, Math.Max(0.0, Rule.Minimum)) / 100.0 * sortedData.Length) - 1) :
                Math.Min(sortedData.Length, Math.Max(1, (int)Rule.Minimum)) - 1;
            // For Top, the position is mirrored from the end: with 10 values, index 2 becomes 7,
            // the third largest.
            index = Rule.RankType == RankType.Top ? sortedData.Length - index - 1 : index;
            double cutoff = sortedData[index];
            // Values tied with the cutoff also match, so more values than the count may be
            // formatted.
            m_eval = Rule.RankType == RankType.Top ? new Func<double, bool>(v => v >= cutoff) : v => v <= cutoff;
        }

        public override void Evaluate(RuleTargetItem target, int index, ObservationValue value) {
            // Missing values are never formatted.
            if (value.IsMissing) return;
            if (!m_eval(value.Value)) return;
            if (Rule.ApplyToBackground) target.ApplyBackground(index, Rule.Background1);
            if (Rule.ApplyToForeground) target.ApplyForeground(index, Rule.Foreground1);
            if (Rule.IsBold) target.ApplyBold(index);
            if (Rule.IsItalic) target.ApplyItalic(index);
        }
    }
}
