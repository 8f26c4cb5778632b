/*
 * Formats double values, first trying them as conditions and otherwise using the standard
 * observation formatting.
 */
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal sealed class DoubleValue : LeafValue
	{
		private readonly IReadOnlyCollection<double> m_value;

		public DoubleValue(Expression expression, string propertyName, string propertyComment, IReadOnlyCollection<double> value)
			: base(expression, propertyName, propertyComment)
		{
			m_value = value;
		}

		public override TypeCode ResultType => TypeCode.Double;

		public override Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context, bool ignoreFormatErrors, CancellationToken cancellationToken)
		{
			// Missing observations map to a null condition (unknown) instead of false; every other
			// value maps to its IsTrue.
			if (this.TryEvaluateConditional(m_value.Select(v => (new ObservationValue(v), (string)null)), t => t.Item1.IsMissing ? (bool?)null : t.Item1.IsTrue, out IReadOnlyCollection<string> result))
			{
				return Task.FromResult(result);
			}

			// The values are wrapped again for formatting, this time with a null formatted text,
			// unlike the empty text used in AttributeIntValue.
			return Task.FromResult(EvaluateObservationValues(context, m_value.Select(v => (new ObservationValue(v), (string)null)), ignoreFormatErrors));
		}
	}
}
