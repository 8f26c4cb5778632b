/*
 * Highlights bars whose value falls on a chosen side of the series mean, optionally shifted by
 * one, two or three standard deviations. Prepare computes the statistics once from the values that
 * the constructor's function yields for the target's series, and stores a comparison in m_eval.
 * Evaluate then tests each observation against that comparison and applies the rule's formatting,
 * so Prepare must run for a target before Evaluate is called for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Formulas = ZallaRen.DataSeries.FormulaFunctions;
using ObservationValue = ZallaRen.Common.Entities.ObservationValue;
using ObservationValueCollection = ZallaRen.Common.Entities.ObservationValueCollection;
using ObservationValueVector = ZallaRen.Common.Entities.IObservationValueVector;
using Series = ZallaRen.Common.Entities.Series;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
	public class AverageRuleEvaluator : RuleEvaluator
	{
		public AverageRuleEvaluator(FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> values)
		{
			Rule = rule;
			Values = values;
		}

		private FormatRuleProperties Rule { get; }

		private Func<Series, IEnumerable<ObservationValue>> Values { get; }

		public override void Prepare(RuleTargetItem target)
		{
			// Materialized once so the mean and the deviation read the same values, even if the
			// function yields a lazy sequence.
			var values = Values(target.Series).ToArray();
			var mean   = Formulas.Mean((ObservationValueVector)new ObservationValueCollection(values), 0, values.Length);
			// Wrapped in a lambda so the deviation is computed only for the cases that shift the
			// threshold; the plain Above and Below cases never call it.
			Func<ObservationValue> stdDev = () => Formulas.StdDev((ObservationValueVector)new ObservationValueCollection(values), 0, values.Length);

			switch (Rule.AverageType)
			{
			case AverageType.Above:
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
			// Each threshold is fixed here rather than inside the lambda. With mean 10 and
			// deviation 2, AboveFirst tests v > 12, AboveSecond tests v > 14 and BelowThird tests
			// v < 4.
			case AverageType.AboveFirst:
				var aof = mean.Value + stdDev().Value;
				m_eval = v => v > aof;
				break;
			case AverageType.BelowFirst:
				var blf = mean.Value - stdDev().Value;
				m_eval = v => v < blf;
				break;
			case AverageType.AboveSecond:
				var aos = mean.Value + stdDev().Value * 2;
				m_eval = v => v > aos;
				break;
			case AverageType.BelowSecond:
				var blo = mean.Value - stdDev().Value * 2;
				m_eval = v => v < blo;
				break;
			case AverageType.AboveThird:
				var aot = mean.Value + stdDev().Value * 3;
				m_eval = v => v > aot;
				break;
			case AverageType.BelowThird:
				var blt = mean.Value - stdDev().Value * 3;
				m_eval = v => v < blt;
				break;
			}
		}

		public override void Evaluate(RuleTargetItem target, int index, ObservationValue value)
		{
			// Missing observations are never formatted, whatever the average type.
			if (value.IsMissing) return;
			if (!m_eval(value.Value)) return;

			if (Rule.ApplyToBackground) target.ApplyBackground(index, Rule.Background1);
			if (Rule.ApplyToForeground) target.ApplyForeground(index, Rule.Foreground1);
			if (Rule.IsBold) target.ApplyBold(index);
			if (Rule.IsItalic) target.ApplyItalic(index);
		}

		/// <summary>
		/// Set by Prepare and replaced on each call, so it reflects the series of the most recently
		/// prepared target.
		/// </summary>
		private Func<double, bool> m_eval;
	}
}
