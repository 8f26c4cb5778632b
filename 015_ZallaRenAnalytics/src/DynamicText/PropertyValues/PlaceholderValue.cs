/*
 * Formats to the context's legend text, ignoring the expression's parameters; its result type is
 * text.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
    internal sealed class PlaceholderValue : LeafValue
    {
        public PlaceholderValue(Expression expression, string propertyName, string propertyComment)
            : base(expression, propertyName, propertyComment)
        {
        }

        public override TypeCode ResultType => TypeCode.String;

        public override Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context,
            bool ignoreFormatErrors, CancellationToken cancellationToken) => 
            Task.FromResult(context.LegendText);
    }
}
