/*
 * Base for values a dynamic text expression can evaluate to. Subclasses resolve nested properties
 * through TryGetPropertyValue and produce display strings through FormatValue. Errors go to the
 * owning Expression, so they attach to the expression being evaluated.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal abstract class PropertyValue
	{
		protected PropertyValue(Expression expression)
		{
			Expression = expression;
		}

		public abstract TypeCode ResultType { get; }

		protected Expression Expression { get; }

		public virtual void PrepareContext()
		{
		}

		public abstract Task<PropertyValue?> TryGetPropertyValue(
											DynamicTextParser.PropertyContext? propertyContext,
											CachePreference                    cachePreference,
											CancellationToken                  cancellationToken);

		/// <summary>
		/// By default, annotation does nothing and completes at once.
		/// </summary>
		public virtual Task Annotate(Annotation annotation, CancellationToken cancellationToken) => Task.FromResult(false);

		public abstract Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context,
																	 bool               ignoreFormatErrors,
																	 CancellationToken  cancellationToken);

		/// <summary>
		/// Reports under the PropertyNotFound error code, with the property name in the message.
		/// </summary>
		protected void ReportPropertyNotFound(string propertyName, IToken symbol) =>
			Expression.ReportError(new TextErrorData($"Property {propertyName} not found.", symbol,
													 TextError.PropertyNotFound));

		protected void ReportError(string message, IToken symbol) => ReportError(new TextErrorData(message, symbol));

		protected void ReportError(TextErrorData error) => Expression.ReportError(error);

		/// <summary>
		/// By default no properties are offered; values with sub-properties override this to list
		/// each name, description and optional comment.
		/// </summary>
		public virtual Task<IReadOnlyCollection<(string name, string description, string? comment)>> ListProperties(
			CancellationToken cancellationToken) => Task.FromResult<IReadOnlyCollection<(string, string, string?)>>(Array.Empty<(string, string, string?)>());
	}
}
