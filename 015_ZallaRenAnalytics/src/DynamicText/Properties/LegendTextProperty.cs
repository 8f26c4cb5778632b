/*
 * Returns the placeholder value given at construction, unchanged, every time the property is
 * evaluated; the cache preference and the cancellation token play no part. As a NoIndexProperty,
 * it rejects an indexer before this runs.
 */
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    internal sealed class LegendTextProperty : NoIndexProperty
    {
        private readonly PlaceholderValue m_placeholder;

        public LegendTextProperty(Expression expression, IExpressionContext context, DynamicTextParser.PropertyContext propertyContext, PlaceholderValue placeholder) : base(expression, context, propertyContext)
        {
            m_placeholder = placeholder;
        }

        protected override Task<PropertyValue> TryGetValueOverride(CachePreference cachePreference,
            CancellationToken cancellationToken)
        {
            return Task.FromResult<PropertyValue>(m_placeholder);
        }
    }
}
