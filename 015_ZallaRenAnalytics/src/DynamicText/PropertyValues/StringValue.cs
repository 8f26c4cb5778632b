/*
 * Holds a fixed list of strings. Formatting ignores the context and ignoreFormatErrors and returns
 * the strings with duplicates removed, so "a", "a", "b" gives "a" and "b".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal sealed class StringValue : LeafValue
	{
		private readonly IReadOnlyCollection<string> m_value;

		public StringValue(Expression expression,
						   string propertyName,
						   string? propertyComment,
						   IReadOnlyCollection<string> value) : base(expression, propertyName, propertyComment) =>
			m_value = value;

		public override TypeCode ResultType => TypeCode.String;

		public override Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context,
																   bool               ignoreFormatErrors,
																   CancellationToken  cancellationToken) =>
			Task.FromResult<IReadOnlyCollection<string>>(m_value.Distinct().ToList());
	}
}
