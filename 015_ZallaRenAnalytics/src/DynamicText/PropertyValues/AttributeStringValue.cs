/*
 * Turns stored attribute value ids into their presentation texts, looking them up together through
 * the attribute definition and removing duplicates.
 */
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal sealed class AttributeStringValue : AttributeValue<object>
	{
		public AttributeStringValue(Expression expression, DictionaryAttributeDefinition definition, IReadOnlyCollection<object> valueIds)
			: base(expression, definition, valueIds)
		{
		}

		public override async Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context, bool ignoreFormatErrors, CancellationToken cancellationToken)
		{
			// Distinct keeps the first occurrence of each text, so the output follows the order in
			// which each text first appears among the ids.
			return (await TaskUtilities.WhenAll(Values.Select(value => Definition.GetValuePresentationText(value, cancellationToken).AsTask())).ConfigureAwait(false)).Distinct().ToList();
		}

		public override TypeCode ResultType => TypeCode.String;
	}
}
