/*
 * Gathers the id and meta attributes of each series in the source and hands them, together with
 * the title generator, to a graph text value. The first series marked as an error stops the
 * gathering, reports its description and yields null. The work runs synchronously, and the result
 * is wrapped in a completed task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    internal sealed class GraphTextProperty : NoIndexProperty
    {
        private readonly ITitleGenerator m_titleGenerator;

        public GraphTextProperty(IReadOnlyCollection<(SeriesData Data, string FormatGroup)> source,
            Expression expression, IExpressionContext context, DynamicTextParser.PropertyContext propertyContext, ITitleGenerator titleGenerator) : base(expression, context, propertyContext)
        {
            m_titleGenerator = titleGenerator;
            Source = source;
        }

        public IReadOnlyCollection<(SeriesData Data, string FormatGroup)> Source { get; }

        protected override Task<PropertyValue> TryGetValueOverride(CachePreference cachePreference,
            CancellationToken cancellationToken)
        {
            var list = new List<(string, MetaAttributeCollection)>();
            foreach (var (data, formatGroup) in Source)
            {
                // A single error series fails the whole property, even when the other series are
                // valid.
                if (data.IsError)
                {
                    ReportError(data.Description, PropertyContext.PROPERTY().Symbol);
                    return Task.FromResult<PropertyValue>(null);
                }

                // Format groups are dropped; only the id and the series' meta attributes reach the
                // value.
                list.Add((data.Id, data.Series.MetaAttributes));
            }

            return Task.FromResult<PropertyValue>(new GraphTextValue(Expression, Context, "GraphText", "Graph text", list, m_titleGenerator));
        }
    }
}
