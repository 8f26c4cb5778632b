/*
 * Colors each observation of a series by where its value falls on a gradient between two colors.
 * Prepare works out the two range ends from the rule: the series' own smallest or largest value, a
 * point between them, a lookup in the sorted values, or the rule's own number. It then builds the
 * background and foreground mapping functions over that range. Evaluate calls those stored
 * functions, so Prepare must run for the target first. Missing values get no color. Values outside
 * the range get the end colors when the rule always applies, and no color otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules {
    public class GradientRuleEvaluator : RuleEvaluator {
        private readonly FormatRuleProperties m_rule;
        /// <summary>
        /// Supplies the observations of a series; Prepare calls it again for each range end that
        /// needs the data.
        /// </summary>
        private readonly Func<Series, IEnumerable<ObservationValue>> m_values;

        /// <summary>
        /// Set by Prepare for the current range; null when the rule does not apply to that side.
        /// </summary>
        private Func<ObservationValue, GradientColor> m_background;
        private Func<ObservationValue, GradientColor> m_foreground;

        public GradientRuleEvaluator(FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> values) {
            m_rule = rule;
            m_values = values;
        }

        public override void Prepare(RuleTargetItem target) {
            double minimum;
            switch (m_rule.MinimumType) {
                // Smallest non-missing value; it stays double.MaxValue if every value is missing.
                case RangeValueType.Values: minimum = m_values(target.Series).Aggregate(double.MaxValue, (c, v) => v.IsMissing ? c : Math.Min(c, v.Value)); break;
                // Linear point between the smallest and largest values, e.g. min 10, max 50 and 25
                // percent give 20.
                case RangeValueType.Percent: minimum = Percentile(m_values(target.Series), m_rule.Minimum); break;
                // Value at that position in the sorted data; NaN when there are no values.
                case RangeValueType.Percentile: minimum = PercentileRankCalculation(m_values(target.Series), m_rule.Minimum); break;
                // Number and any other type use the rule's value as given.
                default: minimum = m_rule.Minimum; break;
            }
            double maximum;
            switch (m_rule.MaximumType) {
                // Largest non-missing value; it stays double.MinValue if every value is missing.
                case RangeValueType.Values: maximum = m_values(target.Series).Aggregate(double.MinValue, (c, v) => v.IsMissing ? c : Math.Max(c, v.Value)); break;
                case RangeValueType.Percent: maximum = Percentile(m_values(target.Series), m_rule.Maximum); break;
                case RangeValueType.Percentile: maximum = PercentileRankCalculation(m_values(target.Series), m_rule.Maximum); break;
                default: maximum = m_rule.Maximum; break;
            }
            double diff = maximum - minimum;
            // Builds a mapping for one start and end color pair; the per-channel differences are
            // computed once and captured.
            System.Func<System.Windows.Media.Color, System.Windows.Media.Color, System.Func<ZallaRen.Common.Entities.ObservationValue, GradientColor>> f = (start, end) => {
                int stepA = end.A - start.A;
                int stepR = end.R - start.R;
                int stepG = end.G - start.G;
                int stepB = end.B - start.B;
                return v => {
                    // A null color means no format; GraphTargetItem.ApplyBackground returns
                    // without touching the glyph.
                    if (v.IsMissing) return null;
                    // With AlwaysApplyRule, values beyond either end take that end's color instead
                    // of being skipped.
                    if (m_rule.AlwaysApplyRule) {
                        if (v.Value >= maximum) return new GradientColor(end);
                        if (v.Value <= minimum) return new GradientColor(start);
                    } else {
                        if (v.Value < minimum || v.Value > maximum) return null;
                    }
                    // A zero-width range would divide by zero, so every in-range value gets the
                    // end color.
                    if (diff == 0.0) return new GradientColor(end);
                    // Position within the range, e.g. min 10, max 30 and value 15 give 0.25, so a
                    // red channel going from 0 to 200 becomes 50.
                    double n = (v.Value - minimum) / diff;
                    return new GradientColor(Color.FromArgb((byte)Math.Round(start.A + n * stepA),
                        (byte)Math.Round(start.R + n * stepR), (byte)Math.Round(start.G + n * stepG), (byte)Math.Round(start.B + n * stepB)));
                };
            };
            // Only the StartColor of each of the two rule colors is used, as the gradient's start
            // and end.
            m_background = m_rule.ApplyToBackground ? f(m_rule.Background1.StartColor, m_rule.Background2.StartColor) : null;
            m_foreground = m_rule.ApplyToForeground ? f(m_rule.Foreground1.StartColor, m_rule.Foreground2.StartColor) : null;
        }

        /// <summary>
        /// The mapped color may be null, and is passed on to the target as is.
        /// </summary>
        public override void Evaluate(RuleTargetItem target, int index, ObservationValue value) {
            if (m_rule.ApplyToBackground) target.ApplyBackground(index, m_background(value));
            if (m_rule.ApplyToForeground) target.ApplyForeground(index, m_foreground(value));
        }

        /// <summary>
        /// Clamps percent to 0..100, then interpolates linearly between the smallest and largest
        /// non-missing values.
        /// </summary>
        internal static double Percentile(IEnumerable<ObservationValue> values, double percent) {
            percent = Math.Min(100.0, Math.Max(0.0, percent));
            var v = MinMax(values);
            double min = v.Item1;
            double diff = v.Item2 - min;
            return min + (percent / 100.0) * diff;
        }

        /// <summary>
        /// Sorts the non-missing values and picks the one at the rounded position, e.g. 5 values at
        /// 30 give round(1.2) = 1, the second smallest. Math.Round rounds halves to even, so 50
        /// over 4 values (1.5) picks index 2.
        /// </summary>
        internal static double PercentileRankCalculation(IEnumerable<ObservationValue> values, double percentile) {
            percentile = Math.Min(100.0, Math.Max(0.0, percentile));
            var sortedData = values.Where(v => !v.IsMissing).Select(v => v.Value).ToArray();
            if (sortedData.Length == 0) return double.NaN;
            Array.Sort(sortedData);
            int index = (int)Math.Round(((percentile / 100.0) * (sortedData.Length - 1)));
            return sortedData[index];
        }

        /// <summary>
        /// Returns (double.MaxValue, double.MinValue) when no value is present.
        /// </summary>
        internal static (double, double) MinMax(IEnumerable<ObservationValue> values) {
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (var v in values.Where(v => !v.IsMissing)) {
                min = Math.Min(min, v.Value);
                max = Math.Max(max, v.Value);
            }
            return (min, max);
        }
    }
}
