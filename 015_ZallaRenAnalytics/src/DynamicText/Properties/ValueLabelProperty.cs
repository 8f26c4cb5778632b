/*
 * Looks up a full description label for each series at the calendar index, in the context's output
 * culture and data language, and wraps the labels in a string value named ValueLabel.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    using AnalyticsProperties;

    internal sealed class ValueLabelProperty : CalendarValueProperty<string>
    {
        public ValueLabelProperty(IReadOnlyCollection<(SeriesData Data, string FormatGroup)> source, MetadataExpression expression, IExpressionContext context, DynamicTextParser.PropertyContext propertyContext) 
            : base(source, expression, context, propertyContext)
        {
        }

        protected override bool TryGetSingleValue(Series series, string formatGroup, int calendarIndex, [NotNullWhen(true)] out string value)
        {
            // A series without labels reports property-not-found at the property token and gives
            // no value.
            if (series.Labels == null)
            {
                ReportPropertyNotFound(PropertyContext.PROPERTY().Symbol);
                value = null;
                return false;
            }
            value = series.Labels.GetFullDescription(calendarIndex, Context.OutputCulture, null, Context.DataLanguage);
            // A null or empty description counts as no value, and no report is made.
            return !string.IsNullOrEmpty(value);
        }

        protected override PropertyValue CreateValue(IReadOnlyCollection<string> result)
        {
            return new StringValue(Expression, "ValueLabel", "Value label", result);
        }
    }
}
