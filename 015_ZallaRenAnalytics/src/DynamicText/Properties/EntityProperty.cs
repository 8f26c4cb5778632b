/*
 * Resolves a named dictionary attribute across a collection of entity contents, each paired with a
 * format group, and turns the collected values into a typed property value for dynamic text.
 * TryGetValueOverride looks the attribute up and checks any indexer. It then either loads the
 * referenced entities through the catalog or switches on the attribute's type code and calls
 * CreateValue. Both paths go through LoadAttributeValues, which collects sorted values for each
 * entity and reports entities that lack the attribute. Lookup and validation failures report an
 * error on the expression and yield null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.DynamicText.Properties
{
    internal sealed class EntityProperty<T> : Property
        where T : IEntityContent
    {
        /// <summary>
        /// Maps an entity to the display name listed in the not-found report for entities that lack
        /// the attribute.
        /// </summary>
        private readonly Func<T, string> m_name;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IDictionaryAttributeCollectionSource m_attributeSource;
        private readonly IEntityDefinitionCollectionSource m_entitySource;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly ILogger m_logger;

        public EntityProperty(IReadOnlyCollection<(T Entity, string FormatGroup)> source, Expression expression, IExpressionContext context, DynamicTextParser.PropertyContext propertyContext, string propertyName, Func<T, string> name, ITitleGenerator titleGenerator, IDictionaryAttributeCollectionSource attributeSource, IEntityDefinitionCollectionSource entitySource, IEntityCatalog entityCatalog, ILogger logger)
            : base(expression, context, propertyContext)
        {
            Source = source;
            PropertyName = propertyName;
            m_name = name;
            m_titleGenerator = titleGenerator;
            m_attributeSource = attributeSource;
            m_entitySource = entitySource;
            m_entityCatalog = entityCatalog;
            m_logger = logger;
        }

        /// <summary>
        /// Entities paired with their format group; the order here sets the order of the collected
        /// values.
        /// </summary>
        public IReadOnlyCollection<(T Entity, string FormatGroup)> Source { get; }

        /// <summary>
        /// Key looked up in the attribute collection, also named in the not-found reports.
        /// </summary>
        public string PropertyName { get; }

        protected override async Task<PropertyValue> TryGetValueOverride(CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // An attribute missing from the collection and one marked hidden from the user are
            // handled alike: both are reported as not found at the property token.
            if (!(await m_attributeSource.AttributeCollectionAsync.ConfigureAwait(false))
                .TryGetValue(PropertyName, out var definition) || definition.IsHiddenFromUser)
            {
                ReportPropertyNotFound(PropertyContext.PROPERTY().Symbol);
                return null;
            }

            // Stays null when no indexer is written, which means every value of each entity is
            // collected.
            int? index = null;
            if (PropertyContext.INDEX() != null)
            {
                // An indexer on a single-value attribute is rejected before the annotation is
                // read.
                if (!definition.CanHaveMultipleValues)
                {
                    ReportError("Indexer can only be used on multi-value attributes.",
                        PropertyContext.INDEX().Symbol);
                    return null;
                }

                // The numeric index comes from the parse annotations for this property; a null
                // here means an indexer was written but is not numeric.
                index = Expression.Annotations[PropertyContext].Index;
                if (!index.HasValue)
                {
                    ReportError("Must use numeric indexer.", PropertyContext.INDEX().Symbol);
                    return null;
                }
            }

            PropertyValue result;
            if (definition.IsEntity)
            {
                // Each raw value is cast to a string id and kept with its source's format group,
                // so the groups can be put back after the catalog loads.
                var entityIds = await LoadAttributeValues(
                    Source,
                    definition,
                    index,
                    (value, formatGroup) => (EntityId: (string)value, FormatGroup: formatGroup),
                    cancellationToken).ConfigureAwait(false);

                // Null means LoadAttributeValues has already reported an index-out-of-range error.
                if (entityIds == null)
                {
                    return null;
                }

                // Results are matched to entityIds by position below; Task.WhenAll keeps the order
                // of the tasks it is given.
                var entityDownloads = await Task.WhenAll(m_entityCatalog
                    .LoadEntitiesAsync(entityIds.Select(e => e.EntityId), null, cancellationToken)).ConfigureAwait(false);

                var entities = new List<(IEntity, string)>();
                var i = 0;
                foreach (var entityDownload in entityDownloads)
                {
                    // The first failed download aborts the whole property with that download's
                    // message, and any entities already loaded are discarded.
                    if (entityDownload.DownloadError != null)
                    {
                        ReportError(entityDownload.DownloadError.Message, PropertyContext.PROPERTY().Symbol);
                        return null;
                    }

                    // The counter walks entityIds in step with the downloads, so the third
                    // download takes the third id's format group.
                    entities.Add((entityDownload.Data, entityIds[i].FormatGroup));
                    i++;
                }

                // Returns here and skips the type-code switch, because entity attributes are
                // resolved by reference and not by scalar type.
                return new EntityValue(Expression, definition, entities, Context, m_titleGenerator, m_attributeSource,
                    m_entitySource, m_entityCatalog, m_logger);
            }

            // Each case casts the boxed raw value to the attribute's CLR type and wraps the list
            // in the matching value type; scalar cases ignore the format group.
            switch (definition.TypeCode)
            {
                case TypeCode.Boolean:
                    result = await CreateValue(
                        definition,
                        index,
                        (value, _) => (bool)value,
                        v => new BooleanValue(Expression, definition, v),
                        cancellationToken).ConfigureAwait(false);
                    break;
                // String values are passed through as object, with no cast.
                case TypeCode.String:
                    result = await CreateValue(
                        definition,
                        index,
                        (value, _) => value,
                        v => new AttributeStringValue(Expression, definition, v),
                        cancellationToken).ConfigureAwait(false);
                    break;
                case TypeCode.DateTime:
                    result = await CreateValue(
                        definition,
                        index,
                        (value, _) => (DateTime)value,
                        v => new DateValue(Expression, definition.Id, definition.Comment, definition.Restriction, v),
                        cancellationToken).ConfigureAwait(false);
                    break;
                case TypeCode.Double:
                    result = await CreateValue(
                        definition,
                        index,
                        (value, _) => (double)value,
                        v => new DoubleValue(Expression, definition.Id, definition.Comment, v),
                        cancellationToken).ConfigureAwait(false);
                    break;
                case TypeCode.Int32:
                    result = await CreateValue(
                        definition,
                        index,
                        (value, _) => (int)value,
                        v => new AttributeIntValue(Expression, definition, v),
                        cancellationToken).ConfigureAwait(false);
                    break;
                // Any type code other than the five handled ones, for example Int64 or Decimal, is
                // reported as unexpected.
                default:
                    ReportError("Unexpected attribute type.", PropertyContext.PROPERTY().Symbol);
                    return null;
            }

            return result;
        }

        /// <summary>
        /// Shared path for scalar attributes: loads the values with the given processor and applies
        /// the factory only when loading did not return null.
        /// </summary>
        private async Task<PropertyValue> CreateValue<TValue>(
            DictionaryAttributeDefinition definition,
            int? index,
            Func<object, string, TValue> processor,
            Func<List<TValue>, PropertyValue> factory,
            CancellationToken cancellationToken)
        {
            var result = await LoadAttributeValues(Source, definition, index, processor, cancellationToken)
                .ConfigureAwait(false);
            return result == null ? null : factory(result);
        }

        /// <summary>
        /// Collects processed values from every entity in order. With an index, only that position
        /// of each entity's sorted values is taken; without one, all of them are appended.
        /// </summary>
        private async Task<List<TValue>> LoadAttributeValues<TValue>(
            IReadOnlyCollection<(T Entity, string FormatGroup)> entities,
            DictionaryAttributeDefinition definition,
            int? index,
            Func<object, string, TValue> processor,
            CancellationToken cancellationToken)
        {
            var result = new List<TValue>();
            // Entity definitions are keyed by entity type and hold the attributes hidden for that
            // type.
            var entityCollection = await m_entitySource.EntityDefinitionCollectionAsync.ConfigureAwait(false);
            var entitiesThatDoesNotHaveProperty = new List<string>();
            foreach (var (entity, formatGroup) in entities)
            {
                // An entity counts as lacking the attribute when its type is unknown, the
                // attribute is hidden for that type, or it has no values under the attribute id.
                if (entityCollection.TryGetValue(entity.EntityType, out var entityDefinition) &&
                    !entityDefinition.HiddenAttributes.Contains(definition.Id) &&
                    entity.MetaAttributes.TryGetValues(definition.Id, out var values))
                {
                    // Values are sorted by the attribute definition before indexing, so index 0
                    // means the first sorted value and not the first stored value.
                    var sorted = await definition.SortValues(values, cancellationToken).ConfigureAwait(false);
                    if (index.HasValue)
                    {
                        // An out-of-range index on any single entity aborts with null; index 2 on
                        // an entity with two values fails even if the other entities have three.
                        if (index < 0 || index >= sorted.Count)
                        {
                            ReportPropertyNotFound(PropertyContext.INDEX().Symbol, "Index out of range.");
                            return null;
                        }

                        result.Add(processor(sorted[index.Value], formatGroup));
                    }
                    else
                    {
                        result.AddRange(sorted.Select(s => processor(s, formatGroup)));
                    }
                }
                else
                {
                    // A missing entity does not stop collection; it is only named in the report
                    // afterwards.
                    entitiesThatDoesNotHaveProperty.Add(m_name(entity));
                }
            }

            if (entitiesThatDoesNotHaveProperty.Count > 0)
            {
                // Names are deduplicated and joined with newlines for the report, while the level
                // check below counts every missing entry.
                var information = string.Join("\n", entitiesThatDoesNotHaveProperty.Distinct());
                // Reported as an error only when every entity lacks the attribute, for example 3
                // of 3. With 1 of 3 it is a warning, and the values from the other two are still
                // returned.
                ReportPropertyNotFound(
                    entitiesThatDoesNotHaveProperty.Count == entities.Count ? ErrorLevel.Error : ErrorLevel.Warning,
                    PropertyName, PropertyContext.PROPERTY().Symbol, information);
            }

            return result;
        }

        /// <summary>
        /// Adds an explicit error level and additional text to the not-found error, which the base
        /// overloads do not take.
        /// </summary>
        public void ReportPropertyNotFound(ErrorLevel errorLevel, string propertyName, Antlr4.Runtime.IToken symbol,
            string additionalInformation)
        {
            Expression.ReportError(new TextErrorData(errorLevel, $"Property {propertyName} not found.", symbol,
                TextError.PropertyNotFound, additionalInformation));
        }
    }
}
