/*
 * Formats the integer values of a dictionary attribute, either as presentation texts from the
 * attribute's value list or as numeric observations.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal sealed class AttributeIntValue : AttributeValue<int>
	{
		public AttributeIntValue(Expression expression, DictionaryAttributeDefinition definition, IReadOnlyCollection<int> value)
			: base(expression, definition, value)
		{
		}

		/// <summary>
		/// The result type is Double, not Int32, so these integers take part in expressions as
		/// numbers.
		/// </summary>
		public override TypeCode ResultType => TypeCode.Double;

		public override async Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context, bool ignoreFormatErrors, CancellationToken cancellationToken)
		{
			// With a value list, every integer is looked up at once and duplicate texts collapse,
			// so values 1 and 2 that map to the same text give one string.
			if (Definition.UsesValueList)
			{
				return (await TaskUtilities.WhenAll(Values.Select(value => Definition.GetValuePresentationText(value, cancellationToken))).ConfigureAwait(false)).Distinct().ToList();
			}

			// Without a value list, each integer becomes an ObservationValue with an empty
			// formatted text and goes through the shared observation formatting, which receives
			// ignoreFormatErrors.
			return EvaluateObservationValues(context, Values.Select(v => (new ObservationValue(v), string.Empty)), ignoreFormatErrors);
		}
	}
}
