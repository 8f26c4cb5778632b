/*
 * Two filter value lists turn an attribute name into dictionary values through the shared
 * GetDefinition lookup. GetDefinition reads the attribute collection from the evaluation context
 * and throws InvalidOperationException for a name the collection lacks. StaticAttributeValueList
 * converts and looks up its stored texts one at a time, so its result keeps their order and count.
 * AllAttributeValueList instead returns the attribute's whole value list. Both write the attribute
 * as a Name attribute on the element they are given, and only the static list adds Value children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Communication.Entity;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// A fixed list of values of one attribute (the list's entity type), as a search filter holds
    /// them: each value in its invariant text form. It resolves to the attribute's dictionary values;
    /// a value that the attribute's value list lacks stands as it is.
    /// </summary>
    public sealed class StaticAttributeValueList : IEntityList, IAttributeValueList, IAttributeValueListExecution
    {
        private const string ValueElementName = "Value";

        public StaticAttributeValueList(string attribute, IReadOnlyList<string> attributeValues)
        {
            EntityType = attribute;
            AttributeValues = attributeValues;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public string UniqueAttribute => EntityType;

        public string EntityType { get; }

        public IReadOnlyList<string> AttributeValues { get; }

        public void SaveToXml(XElement document)
        {
            var ns = document.Name.Namespace;
            // SetAttributeValue replaces a Name already on the element, so saving twice into one
            // element leaves a single Name but adds every Value child again.
            document.SetAttributeValue(ns + "Name", EntityType);
            foreach (var value in AttributeValues)
            {
                document.Add(new XElement(ns + ValueElementName, value));
            }
        }

        public async Task<(IReadOnlyList<DictionaryAttributeValue> attributeValues, bool cached)> GetListOfAttributeValues(EntityListEvaluationContext context, CancellationToken cancellationToken)
        {
            var definition = await GetDefinition(context, EntityType).ConfigureAwait(false);
            // The capacity is the input count because each text yields exactly one value, found or
            // built. Duplicate texts are not removed here.
            var values = new List<DictionaryAttributeValue>(AttributeValues.Count);
            foreach (var text in AttributeValues)
            {
                var value = definition.ConvertValueFromInvariantString(text);
                // The lookups run one after another. When TryGetValue gives null, the value is
                // built from the converted value and the original text, so an unknown text still
                // takes part in the filter.
                values.Add(await definition.TryGetValue(value, cancellationToken).ConfigureAwait(false)
                    ?? new DictionaryAttributeValue(null, definition, value, 0, text, null, null));
            }
            // The cached flag is false here and true in AllAttributeValueList.
            return (values, false);
        }

        internal static async Task<DictionaryAttributeDefinition> GetDefinition(EntityListEvaluationContext context, string attribute)
        {
            var attributes = await context.AttributeDictionarySource.AttributeCollectionAsync.ConfigureAwait(false);
            return attributes.TryGetValue(attribute, out var definition)
                ? definition
                : throw new InvalidOperationException("Unknown attribute in filter: '" + attribute + "'");
        }
    }

    /// <summary>
    /// Every value of one attribute: as a search filter, the attribute must be set (or, excluded,
    /// must not be).
    /// </summary>
    public sealed class AllAttributeValueList : IEntityList, IAttributeValueList, IAttributeValueListExecution
    {
        public AllAttributeValueList(string attribute)
        {
            EntityType = attribute;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public string UniqueAttribute => EntityType;

        public string EntityType { get; }

        public void SaveToXml(XElement document) => document.SetAttributeValue(document.Name.Namespace + "Name", EntityType);

        public async Task<(IReadOnlyList<DictionaryAttributeValue> attributeValues, bool cached)> GetListOfAttributeValues(EntityListEvaluationContext context, CancellationToken cancellationToken)
        {
            var definition = await StaticAttributeValueList.GetDefinition(context, EntityType).ConfigureAwait(false);
            // ToList materializes the attribute's value list into a new list at the time of the
            // call.
            return (definition.GetValueList().ToList(), true);
        }
    }
}
