/*
 * Yields, for each non-error series, the date at the resolved index, read from that series' own
 * calendar.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.DynamicText.Properties
{
	internal sealed class DateProperty : CalendarValueProperty<DateTime>
	{
		public DateProperty(IReadOnlyCollection<(SeriesData, string)> source,
							MetadataExpression                 expression,
							IExpressionContext                 context,
							DynamicTextParser.PropertyContext? propertyContext) : base(source, expression, context,
			propertyContext)
		{
		}

		protected override bool ValidateIndex(SeriesCalendar calendar, PointInTime index)
		{
			// Ordinal-frequency calendars are refused: the property is reported as not found and
			// validation fails.
			if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
			{
				ReportPropertyNotFound(PropertyContext?.PROPERTY()?.Symbol ?? PropertyContext.Start);

				return false;
			}

			return true;
		}

		protected override bool TryGetSingleValue(Series series, string formatGroup, int calendarIndex,
												  out DateTime value)
		{
			// This always succeeds, so every non-error series contributes exactly one date and the
			// format group is ignored.
			value = series.Calendar.GetTimeFromIndex(calendarIndex);

			return true;
		}

		protected override PropertyValue CreateValue(IReadOnlyCollection<DateTime> result) =>
			new DateValue(Expression, "Date", null, "date", result);
	}
}
