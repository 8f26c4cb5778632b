/*
 * Formats dates with ValueUtilities.FormatDateTime, passing a format, the calendar frequency, a
 * restriction, the language provider and the output culture. The format comes from the
 * expression's Format parameter, or from the default when that parameter is absent. Format
 * failures are reported and give a null result.
 */
using System.Globalization;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal sealed class DateValue : LeafValue
	{
		private readonly string m_restriction;
		private readonly IReadOnlyCollection<DateTime> m_value;
		private readonly string m_defaultFormat;

		public DateValue(Expression expression, string propertyName, string propertyComment, string restriction, IReadOnlyCollection<DateTime> value, string defaultFormat = null)
			: base(expression, propertyName, propertyComment)
		{
			m_restriction = restriction;
			m_value = value;
			m_defaultFormat = defaultFormat;
		}

		public override TypeCode ResultType => TypeCode.DateTime;

		public override Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context, bool ignoreFormatErrors, CancellationToken cancellationToken)
		{
			string format;
			// Only an absent parameter falls back to m_defaultFormat; a present parameter with
			// null text gives a null format and not the default.
			if (!this.Expression.Parameters.TryGetValue(ExpressionParameter.Format, out var formatValue))
			{
				format = m_defaultFormat;
			}
			else
			{
				format = formatValue.Item1 == null ? null : QuotedText.Unescape(formatValue.Item1);
			}

			try
			{
				// ToList runs the formatting inside the try so that its exceptions are caught
				// here; a lazy Select would throw later, outside this handler.
				return Task.FromResult<IReadOnlyCollection<string>>(m_value.Select(d => ValueUtilities.FormatDateTime(d, ((GenesisCalendar)context.Calendar)?.Frequency, format, m_restriction, context.FrequencyLanguageProvider, context.OutputCulture)).ToList());
			}
			catch (InvalidOperationException ex)
			{
				// The error is placed using Item2 of the Format parameter, and a null collection
				// tells the caller that formatting failed.
				ReportError(new TextErrorData(ex.Message, formatValue.Item2, ex));
				return Task.FromResult<IReadOnlyCollection<string>>(null);
			}
			catch (FormatException ex)
			{
				ReportError(new TextErrorData(ex.Message, formatValue.Item2, ex));
				return Task.FromResult<IReadOnlyCollection<string>>(null);
			}
		}
	}
}
