/*
 * Formats boolean attribute values, first offering them to conditional evaluation and otherwise
 * mapping each one to its presentation text.
 */
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;
using System.Linq;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal sealed class BooleanValue : AttributeValue<bool>
	{
		public BooleanValue(Expression expression, DictionaryAttributeDefinition definition, IReadOnlyCollection<bool> value)
			: base(expression, definition, value)
		{
		}

		public override TypeCode ResultType => TypeCode.Boolean;

		public override async Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context, bool ignoreFormatErrors, CancellationToken cancellationToken)
		{
			// Each bool is its own condition (identity selector); when conditional evaluation
			// yields a result, no presentation lookup happens.
			if (this.TryEvaluateConditional(Values, t => t, out IReadOnlyCollection<string> result))
			{
				return result;
			}
			// Fallback lookup, deduplicated: [true, true, false] gives at most two strings.
			return (await TaskUtilities.WhenAll(Values.Select(v => Definition.GetValuePresentationText(v, cancellationToken))).ConfigureAwait(false)).Distinct().ToList();
		}
	}
}
