/*
 * Base for properties read at a point in time. It takes the point from the parse annotations,
 * checks it against the context's calendar and passes it to the subclass's overload that takes the
 * index. A missing calendar or a failed check yields null.
 */
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    internal abstract class IndexedProperty : Property
    {
        protected IndexedProperty(Expression expression, IExpressionContext context, 
            DynamicTextParser.PropertyContext propertyContext) : base(expression, context, propertyContext)
        {
        }

        protected abstract Task<PropertyValue> TryGetValueOverride(PointInTime index, CancellationToken cancellationToken);

        protected override Task<PropertyValue> TryGetValueOverride(CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // Without a parse context or an annotation, the point falls back to PointInTime.Empty,
            // so subclasses always receive a non-null index.
            var index = PropertyContext != null && Expression.Annotations.TryGetValue(PropertyContext, out var annotation) ? annotation.PointInTime : null;
            index ??= PointInTime.Empty;
            // When the context has no calendar, the result is null and no error is reported.
            if (Context.Calendar is not { } calendar)
            {
                return Task.FromResult<PropertyValue>(null);
            }

            if (!ValidateIndex(calendar, index))
            {
                return Task.FromResult<PropertyValue>(null);
            }

            return TryGetValueOverride(index, cancellationToken);
        }

        /// <summary>
        /// Annual calendars accept only points that work as an ordinal; every other frequency
        /// passes, and subclasses can override the check.
        /// </summary>
        protected virtual bool ValidateIndex(SeriesCalendar calendar, PointInTime index)
        {
            if (calendar.Frequency == SeriesCalendarFrequency.Annual && !index.WorksWithOrdinal)
            {
                // Falls back to the parse context's start token when there is no property token.
                ReportPropertyNotFound(PropertyContext.PROPERTY()?.Symbol ?? PropertyContext.Start);
                return false;
            }

            return true;
        }
    }
}
