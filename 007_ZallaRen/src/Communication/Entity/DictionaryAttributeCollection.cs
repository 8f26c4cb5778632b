/*
 * Builds a fixed dictionary of attribute definitions and their list values from XML and answers
 * lookups from in-memory maps. Definitions are indexed by case-insensitive id and by server id.
 * Values are indexed by their typed Value within each attribute and, across all attributes, by
 * server id. Parent links are kept as pairs of value server ids and resolved to values only when
 * asked, by scanning the whole list each time. The database-style methods return completed tasks,
 * since nothing is fetched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// The attribute dictionary in memory: the attribute definitions by id and server id, each
    /// with its list values by value and server id, and the parent values of each value.
    /// </summary>
    /// <remarks>
    /// The file holds one <c>attribute</c> element per attribute (<c>id</c>, <c>serverId</c>,
    /// <c>type</c> as a <see cref="TypeCode"/> name, <c>description</c>, <c>comment</c> and the
    /// optional flags named as the parameters of the <see cref="DictionaryAttributeDefinition"/>
    /// constructor) with one <c>value</c> element per list value (<c>serverId</c>, <c>value</c> in
    /// invariant text, <c>description</c>, <c>comment</c>, and <c>parents</c>: the server ids of its
    /// parent values, separated by ';').
    /// </remarks>
    public sealed class DictionaryAttributeCollection : IDictionaryAttributeCollection, IDictionaryAttributeDatabase
    {
        /// <summary>
        /// Ids match regardless of case.
        /// </summary>
        private readonly Dictionary<string, DictionaryAttributeDefinition> m_definitions = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<int, DictionaryAttributeDefinition> m_definitionsByServerId = new();
        /// <summary>
        /// Inner maps are keyed by the converted value, so a lookup must pass the same type as was
        /// stored; Find converts text for that reason.
        /// </summary>
        private readonly Dictionary<string, Dictionary<object, DictionaryAttributeValue>> m_values = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<int, DictionaryAttributeValue> m_valuesByServerId = new();
        /// <summary>
        /// Child first, parent second; the parent and child lookups below search this list
        /// linearly.
        /// </summary>
        private readonly List<(int ChildValueId, int ParentValueId)> m_parentChildValues = new();

        private DictionaryAttributeCollection()
        {
        }

        public static DictionaryAttributeCollection LoadFromXml(XElement root)
        {
            var collection = new DictionaryAttributeCollection();
            foreach (var element in root.Elements("attribute"))
            {
                // serverId and id are required, and a missing one throws during the explicit
                // conversion. type defaults to String, and description defaults to the id.
                var definition = new DictionaryAttributeDefinition(
                    collection,
                    (int)element.Attribute("serverId")!,
                    (string)element.Attribute("id")!,
                    Enum.Parse<TypeCode>((string?)element.Attribute("type") ?? nameof(TypeCode.String)),
                    (string?)element.Attribute("description") ?? (string)element.Attribute("id")!,
                    (string?)element.Attribute("comment") ?? string.Empty,
                    usesValueList: Flag(element, "usesValueList"),
                    canHaveMultipleValues: Flag(element, "canHaveMultipleValues"),
                    listSeparator: ((string?)element.Attribute("listSeparator"))?.FirstOrDefault(),
                    isEntity: Flag(element, "isEntity"),
                    isAlias: Flag(element, "isAlias"),
                    isContributorEditable: Flag(element, "isContributorEditable"),
                    isHiddenFromUser: Flag(element, "isHiddenFromUser"),
                    isSearchable: Flag(element, "isSearchable"),
                    isClientSide: Flag(element, "isClientSide"),
                    isIndexed: Flag(element, "isIndexed"),
                    useSingleValueInTitle: Flag(element, "useSingleValueInTitle"),
                    isRecommendedToUsers: Flag(element, "isRecommendedToUsers"),
                    linkType: Enum.Parse<LinkType>((string?)element.Attribute("linkType") ?? nameof(LinkType.None)),
                    areValuesSkipped: Flag(element, "areValuesSkipped"),
                    restriction: (string?)element.Attribute("restriction"),
                    entityRestrictions: ((string?)element.Attribute("entityRestrictions"))?.Split(';', StringSplitOptions.RemoveEmptyEntries),
                    isTranslatable: Flag(element, "isTranslatable"),
                    isReadOnly: Flag(element, "isReadOnly"));
                // A repeated id or server id replaces the earlier definition in that map.
                collection.m_definitions[definition.Id] = definition;
                collection.m_definitionsByServerId[definition.ServerId] = definition;

                var values = new Dictionary<object, DictionaryAttributeValue>();
                foreach (var valueElement in element.Elements("value"))
                {
                    // Values are converted by the definition they belong to, so the key type
                    // follows the attribute's type.
                    var value = new DictionaryAttributeValue(collection, definition,
                        definition.ConvertValueFromInvariantString((string)valueElement.Attribute("value")!),
                        (int)valueElement.Attribute("serverId")!,
                        (string?)valueElement.Attribute("description"),
                        (string?)valueElement.Attribute("comment") ?? string.Empty,
                        null);
                    // A repeated value within one attribute keeps the last element.
                    values[value.Value] = value;
                    collection.m_valuesByServerId[value.ServerId] = value;
                    // Parents are stored as server ids without being looked up, so a parent may
                    // appear later in the file; a non-numeric id makes int.Parse throw.
                    foreach (var parent in ((string?)valueElement.Attribute("parents"))?.Split(';', StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>())
                        collection.m_parentChildValues.Add((value.ServerId, int.Parse(parent, CultureInfo.InvariantCulture)));
                }

                // Every loaded definition gets a value map, possibly empty, which
                // FindRootAttributes relies on when it indexes by id.
                collection.m_values[definition.Id] = values;
            }

            return collection;
        }

        /// <summary>
        /// A missing flag is false.
        /// </summary>
        private static bool Flag(XElement element, string name) => (bool?)element.Attribute(name) ?? false;

        public IEnumerator<DictionaryAttributeDefinition> GetEnumerator() => m_definitions.Values.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Unknown ids throw; TryGetValue is the non-throwing form.
        /// </summary>
        public DictionaryAttributeDefinition this[string id] =>
            TryGetValue(id, out var definition) ? definition : throw new KeyNotFoundException($"Attribute definition {id} not found in dictionary");

        public bool TryGetValue(string id, [NotNullWhen(true)] out DictionaryAttributeDefinition attributeDefinition) =>
            m_definitions.TryGetValue(id, out attributeDefinition!);

        /// <summary>
        /// An unknown attribute gives null instead of throwing.
        /// </summary>
        public async ValueTask<DictionaryAttributeValue> TryGetAttributeValue(string attributeId, object valueId, CancellationToken cancellationToken) =>
            TryGetValue(attributeId, out var definition) ? await definition.TryGetValue(valueId, cancellationToken).ConfigureAwait(false) : null!;

        /// <summary>
        /// For an unknown attribute every requested id maps to null, so the result keeps one entry
        /// per id, in order.
        /// </summary>
        public async ValueTask<IReadOnlyList<DictionaryAttributeValue>> TryGetAttributeValues(string attributeId, IEnumerable<object> valueIds, CancellationToken cancellationToken) =>
            TryGetValue(attributeId, out var definition)
                ? await definition.TryGetValues(valueIds, cancellationToken).ConfigureAwait(false)
                : valueIds.Select(_ => (DictionaryAttributeValue)null!).ToList();

        public IEnumerable<DictionaryAttributeValue> GetAllValues() => m_values.Values.SelectMany(values => values.Values);

        /// <summary>
        /// The attributes whose values have no parent values.
        /// </summary>
        public IEnumerable<DictionaryAttributeDefinition> FindRootAttributes() =>
            m_definitions.Values.Where(definition => !m_values[definition.Id].Values.Any(value => HasParentValues(value.ServerId)));

        public bool TryGetValueFromServerId(int serverId, [NotNullWhen(true)] out DictionaryAttributeDefinition? definition) =>
            m_definitionsByServerId.TryGetValue(serverId, out definition);

        public IEnumerable<(int ChildValueId, int ParentValueId)> FindParentChildValues() => m_parentChildValues;

        public DictionaryAttributeDefinition? FindDictionaryAttributeDefinitionByServerId(int parentServerId) =>
            m_definitionsByServerId.GetValueOrDefault(parentServerId);

        public Task<DictionaryAttributeValue?> FindDictionaryAttributeValue(DictionaryAttributeDefinition definition, object value, CancellationToken cancellationToken) =>
            Task.FromResult(Find(definition, value));

        /// <summary>
        /// The definition is compared by reference, so a server id that belongs to another
        /// attribute gives null.
        /// </summary>
        public DictionaryAttributeValue? FindDictionaryAttributeValueFromServerId(DictionaryAttributeDefinition definition, int serverId) =>
            m_valuesByServerId.TryGetValue(serverId, out var value) && value.AttributeDefinition == definition ? value : null;

        public ValueTask<int?> FindDictionaryAttributeValueServerId(DictionaryAttributeDefinition definition, object value, CancellationToken cancellationToken) =>
            new(Find(definition, value)?.ServerId);

        public DictionaryAttributeDefinition? FindDictionaryAttributeDefinition(string id) => m_definitions.GetValueOrDefault(id);

        /// <summary>
        /// Returns a copy of the values; an attribute without a map gives an empty array.
        /// </summary>
        public IReadOnlyCollection<DictionaryAttributeValue> FindDictionaryAttributeValues(DictionaryAttributeDefinition definition) =>
            m_values.TryGetValue(definition.Id, out var values) ? values.Values.ToList() : Array.Empty<DictionaryAttributeValue>();

        /// <summary>
        /// Values that are not found are dropped, so the result may be shorter than the request and
        /// positions are not kept.
        /// </summary>
        public Task<IEnumerable<DictionaryAttributeValue>> FindDictionaryAttributeValues(DictionaryAttributeDefinition definition, IReadOnlyCollection<object> values, CancellationToken cancellationToken) =>
            Task.FromResult<IEnumerable<DictionaryAttributeValue>>(values.Select(value => Find(definition, value)).Where(value => value != null).ToList()!);

        public int FindDictionaryAttributeValueCount(DictionaryAttributeDefinition definition) =>
            m_values.TryGetValue(definition.Id, out var values) ? values.Count : 0;

        /// <summary>
        /// Each linked child is looked up by server id, and the result is keyed by its Value; a
        /// parent with no children gives an empty map.
        /// </summary>
        public IDictionary<object, DictionaryAttributeValue> FindDictionaryAttributeChildValues(int parentValueId) =>
            m_parentChildValues.Where(link => link.ParentValueId == parentValueId)
                .Select(link => m_valuesByServerId[link.ChildValueId])
                .ToDictionary(value => value.Value);

        /// <summary>
        /// The same scan as for children, run from the child side.
        /// </summary>
        public IDictionary<object, DictionaryAttributeValue> FindDictionaryAttributeParentValues(int childValueId, Func<int, DictionaryAttributeDefinition> definitionLoader) =>
            m_parentChildValues.Where(link => link.ChildValueId == childValueId)
                .Select(link => m_valuesByServerId[link.ParentValueId])
                .ToDictionary(value => value.Value);

        /// <summary>
        /// A linear scan over all links.
        /// </summary>
        public bool HasParentValues(int childValueId) => m_parentChildValues.Any(link => link.ChildValueId == childValueId);

        /// <summary>
        /// A text attribute without a value list, for an id that the dictionary does not hold.
        /// </summary>
        public DictionaryAttributeDefinition CreateUndefinedDefinition(string id) =>
            new DictionaryAttributeDefinition(this, 0, id, TypeCode.String, id, string.Empty);

        private DictionaryAttributeValue? Find(DictionaryAttributeDefinition definition, object value)
        {
            // Definitions made by CreateUndefinedDefinition have no map here, so their lookups
            // give null.
            if (!m_values.TryGetValue(definition.Id, out var values))
                return null;
            // Text for a typed attribute is converted with the same method used at load, so it
            // matches the stored key; text for String, Empty or Object attributes is used as is.
            if (value is string text && definition.TypeCode is not (TypeCode.String or TypeCode.Empty or TypeCode.Object))
                value = definition.ConvertValueFromInvariantString(text);
            return values.GetValueOrDefault(value);
        }
    }
}
