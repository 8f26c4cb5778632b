/*
 * Base for properties that yield one value per series at a calendar position. For each source
 * pair, the requested point in time is resolved to a calendar index and TryGetSingleValue turns
 * that index into a value. CreateValue then wraps the collected list. An error series makes the
 * result null, and nothing is reported here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.DynamicText.Properties
{
	internal abstract class CalendarValueProperty<TResult> : IndexedProperty
	{
		protected CalendarValueProperty(IReadOnlyCollection<(SeriesData, string)> source, MetadataExpression expression,
										IExpressionContext context,
										DynamicTextParser.PropertyContext propertyContext) : base(expression,
			context, propertyContext) => Source = source;

		public IReadOnlyCollection<(SeriesData, string)> Source { get; }

		protected sealed override Task<PropertyValue?> TryGetValueOverride(PointInTime      index,
																  CancellationToken cancellationToken)
		{
			var list = new List<TResult>(Source.Count);

			foreach ((var data, string comment) in Source)
			{
				if (data.IsError)
				{
					return Task.FromResult<PropertyValue?>(null);
				}

				var series = data.Series;
				int  calendarIndex = GetCalendarIndexRelativeContext(series, Context, index);
				// The pair's comment is passed as the format group. Series with no value are
				// skipped, so the list can be shorter than Source.
				if (TryGetSingleValue(series, comment, calendarIndex, out var value))
				{
					list.Add(value);
				}
			}

			return Task.FromResult<PropertyValue?>(CreateValue(list));
		}

		protected abstract bool TryGetSingleValue(Series series, string formatGroup, int calendarIndex,
												  [NotNullWhen(true)] out TResult? value);

		protected abstract PropertyValue CreateValue(IReadOnlyCollection<TResult> result);

		private static int GetCalendarIndexRelativeContext(Series seriesDescription, IExpressionContext context,
														   PointInTime pointInTime)
		{
			// The display-range calendar only bounds the backward scan below; every later
			// resolution uses the series' own calendar.
			var calendar = context.DisplayRangeCalendar ?? seriesDescription.Calendar;

			if (context.Index.IsEmpty)
			{
				// With no context index, the anchor is the last non-missing observation inside
				// both ranges. For example, a calendar of 0 to 9 and observations of 2 to 7, with
				// 6 and 7 missing, give 5. If all observations are missing, the scan ends one
				// below the higher start index.
				int endIndex = Math.Min(calendar.StartIndex + calendar.Count - 1,
										seriesDescription.Observations.StartIndex + seriesDescription.Observations.Count - 1);

				for (; endIndex >= seriesDescription.Observations.StartIndex && endIndex >= calendar.StartIndex; endIndex--)
				{
					if (!seriesDescription.Observations[endIndex].IsMissing)
					{
						break;
					}
				}

				if (pointInTime.IsEmpty)
				{
					return endIndex;
				}

				var fullCalendar = seriesDescription.Calendar;
				int endPoint     = fullCalendar.StartIndex + fullCalendar.Count - 1;
				// The point in time is then resolved relative to the anchor, using an offset of
				// the anchor minus the series calendar's last index, e.g. 5 - 9 = -4.
				calendar = new SeriesCalendar(fullCalendar, 0, endIndex - endPoint);
			}
			else
			{
				var fullCalendar = seriesDescription.Calendar;
				var index     = context.Index.GetCalendarIndex(fullCalendar, context.IndexIsEndOfInterval);

				if (pointInTime.IsEmpty)
				{
					return index;
				}

				int endPoint = fullCalendar.StartIndex + fullCalendar.Count - 1;
				calendar = new SeriesCalendar(fullCalendar, 0, index - endPoint);
			}

			return pointInTime.GetCalendarIndex(calendar, context.IndexIsEndOfInterval);
		}
	}
}
