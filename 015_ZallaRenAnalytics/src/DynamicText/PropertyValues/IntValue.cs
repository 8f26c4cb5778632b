/*
 * Formats a fixed collection of integers through the shared observation formatting of LeafValue.
 * Each int is wrapped as an ObservationValue with an empty series format group, and the value
 * reports a numeric result type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using Antlr4.Runtime;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
    internal sealed class IntValue : LeafValue
    {
        private readonly IReadOnlyCollection<int> m_value;

        public IntValue(Expression expression, string propertyName, string propertyComment,
            IReadOnlyCollection<int> value) : base(expression, propertyName, propertyComment)
        {
            m_value = value;
        }

        public override TypeCode ResultType => TypeCode.Double;

        public override Task<IReadOnlyCollection<string>> FormatValue(
            IExpressionContext context,
            bool ignoreFormatErrors,
            CancellationToken cancellationToken) =>
            Task.FromResult(EvaluateObservationValues(context,
                m_value.Select(v =>
                    (new ObservationValue(v), string.Empty)),
                ignoreFormatErrors));
    }
}
