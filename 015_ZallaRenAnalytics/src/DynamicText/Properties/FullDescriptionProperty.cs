/*
 * Produces a string value that holds a generated title for each entity in the source, in source
 * order and in the context's data language. An indexer is rejected before any title is built, and
 * the format groups are ignored.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    internal sealed class FullDescriptionProperty<T> : Property
        where T : IEntityContent
    {
        private readonly ITitleGenerator m_titleGenerator;

        public FullDescriptionProperty(IReadOnlyCollection<(T Entity, string FormatGroup)> source,
            Expression expression, IExpressionContext context, DynamicTextParser.PropertyContext propertyContext,
            ITitleGenerator titleGenerator) : base(expression, context, propertyContext)
        {
            Source = source;
            m_titleGenerator = titleGenerator;
        }

        public IReadOnlyCollection<(T Entity, string FormatGroup)> Source { get; }

        protected override async Task<PropertyValue> TryGetValueOverride(CachePreference cachePreference,
            CancellationToken cancellationToken)
        {
            // The null-conditional lets a property with no parse context skip the indexer check.
            if (PropertyContext?.INDEX() != null)
            {
                ReportIndexNotAllowed(PropertyContext.INDEX().Symbol);
                return null;
            }

            var result = new List<string>(Source.Count);
            foreach (var (c, _) in Source)
            {
                // Titles are awaited one at a time, so the list keeps the order of Source even
                // though the generator is asynchronous.
                result.Add(await m_titleGenerator.GetTitleForEntity(c.EntityType, c.MetaAttributes, null,
                    Context.DataLanguage, cancellationToken).ConfigureAwait(false));
            }

            return new StringValue(Expression, "FullDescription", "Full description", result);
        }
    }
}
