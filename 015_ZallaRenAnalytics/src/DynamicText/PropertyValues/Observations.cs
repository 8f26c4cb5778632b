/*
 * Formats a collection of observation values, each tagged with its series format group.
 * PrepareContext runs first and registers the values and any digit count with the shared context
 * for group formatting. FormatValue then either maps values to conditional text or formats them as
 * numbers using that context.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using static ZallaRen.DataSeries.FormulaFunctions;
using Antlr4.Runtime;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
    internal sealed class Observations : LeafValue
    {
        private readonly IExpressionContext m_context;
        private readonly IReadOnlyCollection<(ObservationValue Value, string SeriesFormatGroup)> m_value;

        public Observations(Expression expression, IExpressionContext context, string propertyName,
                string propertyComment, IReadOnlyCollection<(ObservationValue Value, string SeriesFormatGroup)> value)
            : base(expression, propertyName, propertyComment)
        {
            m_context = context;
            m_value = value;
        }

        public override TypeCode ResultType => TypeCode.Double;

        public override void PrepareContext()
        {
            // Values are registered only when they will use group formatting, i.e. no explicit
            // Format or a named format group on the expression.
            if (!Expression.Parameters.TryGetValue(ExpressionParameter.Format, out var format) ||
                Expression.FormatGroupName != null)
            {
                foreach (var (value, seriesFormatGroup) in m_value)
                {
                    m_context.AddUsedValue(Expression.FormatGroupName ?? seriesFormatGroup, value);
                }

                // Digits are stored under the expression's group name, not under a series group.
                if (Expression.FormatGroupDigits is int digits)
                {
                    m_context.FormattingGroups[Expression.FormatGroupName] = digits;
                }
            }
        }

        public override Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context,
            bool ignoreFormatErrors, CancellationToken cancellationToken)
        {
            // A missing value becomes an unknown condition, so it picks the Missing text when
            // given; otherwise the value's IsTrue decides.
            if (TryEvaluateConditional(m_value, t => t.Value.IsMissing ? default(bool?) : t.Value.IsTrue,
                    out var result))
            {
                return Task.FromResult(result);
            }

            return Task.FromResult(EvaluateObservationValues(context, m_value, ignoreFormatErrors));
        }
    }
}
