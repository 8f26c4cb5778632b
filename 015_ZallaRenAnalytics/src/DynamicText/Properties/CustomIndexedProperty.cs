/*
 * Adapts a custom indexed property to dynamic text. The point in time is resolved to an index on
 * the context calendar, the custom property is read at that index, and the supplied function wraps
 * the result as a PropertyValue. Validation rejects a context index that cannot work with an
 * ordinal calendar.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Common.Entities;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.DynamicText.Properties
{
	internal sealed class CustomIndexedProperty<T> : IndexedProperty
	{
		private readonly ICustomIndexedProperty m_customProperty;
		private readonly Func<IReadOnlyCollection<T>, PropertyValue> m_valueFunc;

		public CustomIndexedProperty(ICustomIndexedProperty customProperty,
									 Func<IReadOnlyCollection<T>, PropertyValue> valueFunc,
									 Expression expression,
									 IExpressionContext context,
									 DynamicTextParser.PropertyContext propertyContext) :
			base(expression, context, propertyContext)
		{
			m_customProperty = customProperty;
			m_valueFunc      = valueFunc;
		}

		protected override bool ValidateIndex(SeriesCalendar calendar, PointInTime index)
		{
			// This is reported as property not found, at the property token or, when there is
			// none, at the rule's start token.
			if (!Context.Index.IsEmpty && calendar.Frequency == SeriesCalendarFrequency.Ordinal &&
				!Context.Index.WorksWithOrdinal)
			{
				ReportPropertyNotFound(
									   PropertyContext.PROPERTY()?.Symbol ??
									   PropertyContext.Start);

				return false;
			}

			return base.ValidateIndex(calendar, index);
		}

		protected override Task<PropertyValue?> TryGetValueOverride(PointInTime      index,
																  CancellationToken cancellationToken)
		{
			int   calendarIndex = GetCalendarIndexRelativeContext(Context.Calendar, Context, index);
			// The indexer's result is cast to IReadOnlyCollection<T>, which throws
			// InvalidCastException when the custom property holds another type.
			var value         = (IReadOnlyCollection<T>)m_customProperty[calendarIndex];

			return Task.FromResult<PropertyValue?>(m_valueFunc(value));
		}

		private static int GetCalendarIndexRelativeContext(SeriesCalendar calendar, IExpressionContext context,
														   PointInTime pointInTime)
		{
			// Without a context index, the point in time is resolved directly against the full
			// calendar. With one, an empty point in time returns the context index itself.
			if (!context.Index.IsEmpty)
			{
				int index = context.Index.GetCalendarIndex(calendar, context.IndexIsEndOfInterval);

				if (pointInTime.IsEmpty)
				{
					return index;
				}

				int endPoint = calendar.StartIndex + calendar.Count - 1;
				calendar = new SeriesCalendar(calendar, 0, index - endPoint);
			}

			return pointInTime.GetCalendarIndex(calendar, context.IndexIsEndOfInterval);
		}
	}
}
