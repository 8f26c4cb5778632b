/*
 * Formats every observation whose value occurs more than once among the values that the
 * constructor's function returns for the target's series. Prepare builds the occurrence counts and
 * Evaluate looks each observation up in them, so Prepare must run first for each target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
	public class DuplicateRuleEvaluator : RuleEvaluator
	{
		public DuplicateRuleEvaluator(FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> valuesFunc)
		{
			m_rule       = rule;
			m_valuesFunc = valuesFunc;
		}

		public override void Prepare(RuleTargetItem target)
		{
			// Counts use dictionary key equality on ObservationValue: the values 3, 5, 3 give a
			// count of 2 for 3 and a count of 1 for 5.
			m_valueCount = m_valuesFunc(target.Series).Aggregate(new Dictionary<ObservationValue, int>(), (a, v) =>
			{
				if (a.TryGetValue(v, out var count)) { a[v] = count + 1; } else { a[v] = 1; }
				return a;
			});
		}

		public override void Evaluate(RuleTargetItem target, int index, ObservationValue value)
		{
			// A value that is absent from the map, or that was seen only once, is left
			// unformatted.
			if (!m_valueCount.TryGetValue(value, out var count)) return;
			if (count <= 1) return;

			if (m_rule.ApplyToBackground) target.ApplyBackground(index, m_rule.Background1);
			if (m_rule.ApplyToForeground) target.ApplyForeground(index, m_rule.Foreground1);
			if (m_rule.IsBold) target.ApplyBold(index);
			if (m_rule.IsItalic) target.ApplyItalic(index);
		}

		private readonly FormatRuleProperties                                                    m_rule;
		private readonly Func<Series, IEnumerable<ObservationValue>>                             m_valuesFunc;
		private          Dictionary<ObservationValue, int> m_valueCount;
	}
}
