/*
 * Resolves property names against the custom values held by the expression context, and falls back
 * to a wrapped PropertyValue. Each custom entry is a triple: Item1 and Item2 become the property
 * name and comment of the value that is built, and the runtime type of Item3 chooses what is
 * built. An indexed payload is wrapped in a typed CustomIndexedProperty and resolved, a string
 * collection becomes a StringValue, and any other payload becomes Observations. ListProperties
 * merges the custom metadata with the wrapped value's properties.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.Properties;
using ZallaRen.Communication;
using ZallaRen.Common.Entities;
using System.Linq;
using System.Threading;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal sealed class CustomValue : PropertyValue
	{
		private readonly MetadataExpression m_expression;
		private readonly IExpressionContext m_context;
		/// <summary>
		/// May be null; when it is, names that are not found are reported rather than passed on.
		/// </summary>
		private readonly PropertyValue m_value;

		public CustomValue(MetadataExpression expression, IExpressionContext context, PropertyValue value) : base(expression)
		{
			m_expression = expression;
			m_context = context;
			m_value = value;
		}

		/// <summary>
		/// This node is only read through; FormatValue throws, so it reports no concrete type.
		/// </summary>
		public override TypeCode ResultType => TypeCode.Empty;

		public override Task<PropertyValue> TryGetPropertyValue(DynamicTextParser.PropertyContext propertyContext, CachePreference cachePreference, CancellationToken cancellationToken)
		{
			// With no context or no PROPERTY token the name defaults to "Value", so a bare
			// reference resolves the custom value with that name.
			string name = propertyContext?.PROPERTY()?.Symbol.Text ?? "Value";
			if (m_context.CustomValues.TryGetValue(name, out (string, string, object) customValue))
			{
				// create a property for the indexed property removing all caching attributes.
				if (customValue.Item3 is ICustomIndexedProperty property)
				{
					Property prop;
					// The declared element type picks the per-value factory: Int32 gives IntValue,
					// DateTime gives DateValue with the "date" restriction, and String gives
					// StringValue; any other type throws.
					switch (property.PropertyType)
					{
						case TypeCode.Int32:
							prop = new CustomIndexedProperty<int>(property, v => new IntValue(this.Expression, customValue.Item1, customValue.Item2, v), m_expression, m_context, propertyContext);
							break;
						case TypeCode.DateTime:
							prop = new CustomIndexedProperty<DateTime>(property, v => new DateValue(this.Expression, customValue.Item1, customValue.Item2, "date", v), m_expression, m_context, propertyContext);
							break;
						case TypeCode.String:
							prop = new CustomIndexedProperty<string>(property, v => new StringValue(this.Expression, customValue.Item1, customValue.Item2, v), m_expression, m_context, propertyContext);
							break;
						default:
							throw new InvalidOperationException("Unhandled custom indexed property type.");
					}
					return prop.TryGetValue(cachePreference, cancellationToken);
				}

				// return a plain string
				if (customValue.Item3 is IReadOnlyCollection<string> s)
				{
					return Task.FromResult((PropertyValue)new StringValue(this.Expression, customValue.Item1, customValue.Item2, s));
				}

				// Any other payload must be a collection of (ObservationValue, formatted text)
				// pairs; otherwise this cast throws InvalidCastException.
				return Task.FromResult((PropertyValue)new Observations(this.Expression, m_context, customValue.Item1, customValue.Item2, (IReadOnlyCollection<(ObservationValue value, string formattedValue)>)customValue.Item3));
			}

			// A missing name is reported only when there is no wrapped value to fall back on.
			if (m_value == null)
			{
				// PROPERTY() may be absent here, as in the name lookup above; the error then marks
				// the start of the property context.
				ReportPropertyNotFound(name, propertyContext?.PROPERTY()?.Symbol ?? propertyContext?.Start);
				return Task.FromResult((PropertyValue)null);
			}

			// Custom values are checked first, so they hide wrapped properties that have the same
			// name.
			return m_value.TryGetPropertyValue(propertyContext, cachePreference, cancellationToken);
		}

		public override Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context, bool ignoreFormatErrors, CancellationToken cancellationToken)
		{
			throw new InvalidOperationException("Should never be the result.");
		}

		public async override Task<IReadOnlyCollection<(string, string, string)>> ListProperties(CancellationToken cancellationToken)
		{
			IDictionary<string, DocumentPropertyMetadata> allProperties = m_context.CustomValues.AllProperties;
			// Custom properties come first, each with a null comment.
			List<(string, string, string)> properties = allProperties.Values.Select(v => (v.Name, v.Description, (string)null)).ToList();
			if (m_value != null)
			{
				foreach ((string name, string description, string comment) in await m_value.ListProperties(cancellationToken).ConfigureAwait(false))
				{
					// A wrapped property is added only if no custom property uses its name, so
					// each name appears once.
					if (!allProperties.ContainsKey(name))
					{
						properties.Add((name, description, comment));
					}
				}
			}
			return properties;
		}
	}
}
