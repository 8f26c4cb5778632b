/*
 * Takes the observation at the calendar index from each series, keeps it paired with its format
 * group and wraps the pairs in an observations value named Value.
 */
using System.Collections.Generic;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    using AnalyticsProperties;

    internal sealed class ValueProperty : CalendarValueProperty<(ObservationValue Value, string FormatGroup)>
    {
        public ValueProperty(IReadOnlyCollection<(SeriesData Data, string FormatGroup)> source, MetadataExpression expression, IExpressionContext context, DynamicTextParser.PropertyContext propertyContext) 
            : base(source, expression, context, propertyContext)
        {
        }

        protected override bool TryGetSingleValue(Series series, string formatGroup, int calendarIndex, out (ObservationValue Value, string FormatGroup) value)
        {
            // Indexes Observations directly, so the calendar index must lie within the series'
            // observations; the method always reports success.
            value = (series.Observations[calendarIndex], formatGroup);
            return true;
        }

        protected override PropertyValue CreateValue(IReadOnlyCollection<(ObservationValue Value, string FormatGroup)> result)
        {
            return new Observations(Expression, Context, "Value", "Value", result);
        }
    }
}
