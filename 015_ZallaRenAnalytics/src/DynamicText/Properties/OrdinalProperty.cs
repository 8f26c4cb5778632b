/*
 * Supplies the calendar index itself as the value for each series, ignoring the series and the
 * format group, and wraps the collected integers in an int value named Ordinal.
 */
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    using System.Collections.Generic;
    using AnalyticsProperties;

    internal sealed class OrdinalProperty : CalendarValueProperty<int>
    {
        public OrdinalProperty(IReadOnlyCollection<(SeriesData data, string formatGroup)> source, MetadataExpression expression, IExpressionContext context, DynamicTextParser.PropertyContext propertyContext) 
            : base(source, expression, context, propertyContext)
        {
        }

        protected override bool TryGetSingleValue(Series series, string formatGroup, int calendarIndex, out int value)
        {
            // Always succeeds, so calendar index 4 yields 4 whatever the series contains.
            value = calendarIndex;
            return true;
        }

        protected override PropertyValue CreateValue(IReadOnlyCollection<int> result)
        {
            return new IntValue(Expression, "Ordinal", "Ordinal", result);
        }
    }
}
