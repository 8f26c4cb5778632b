/*
 * Reads the ListDescription meta attribute of each series in the data language captured at
 * construction and builds a string value with one entry per series. A series without the attribute
 * gets a null entry, so positions still line up with the source. An error series reports its
 * description and aborts with null.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Communication;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    internal sealed class ListDescriptionProperty : Property
    {
        public ListDescriptionProperty(
            IReadOnlyCollection<(SeriesData Data, string FormatGroup)> source,
            Expression expression, IExpressionContext context, DynamicTextParser.PropertyContext propertyContext) : base(expression, context, propertyContext)
        {
            Source = source;
            // Read once here, so the language used is the one the context held at construction.
            DataLanguage = context.DataLanguage;
        }

        public IReadOnlyCollection<(SeriesData Data, string FormatGroup)> Source { get; }

        private Language DataLanguage { get; }

        protected override Task<PropertyValue> TryGetValueOverride(CachePreference cachePreference,
            CancellationToken cancellationToken)
        {
            var list = new List<string>(Source.Count);
            // Entries are added in source order, one per series, before any conversion to a value.
            foreach (var (c, _) in Source)
            {
                if (c.IsError)
                {
                    ReportError(c.Description, PropertyContext.PROPERTY().Symbol);
                    return Task.FromResult<PropertyValue>(null);
                }

                // For example, three series where the second lacks the attribute give the list
                // [first, null, third].
                if (c.MetaAttributes.TryGetFirstString("ListDescription", DataLanguage, out var listDescription))
                {
                    list.Add(listDescription);
                }
                else
                {
                    list.Add(null);
                }
            }

            return Task.FromResult<PropertyValue>(new StringValue(Expression, "ListDescription", "List description",
                list));
        }
    }
}
