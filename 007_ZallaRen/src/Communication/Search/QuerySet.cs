using System.Collections.Generic;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// One set of search conditions: entities of the given types, with all words of FreeText, that
    /// have, for each group in IncludedAttributeValues, one of the group's values, all of
    /// IncludedAttributes, none of ExcludedAttributes and none of ExcludedAttributeValues.
    /// </summary>
    public sealed class QuerySet
    {
        public QuerySet()
        {
        }

        public QuerySet(EntityDefinition entityType)
        {
            EntityTypes.Add(entityType);
        }

        public List<EntityDefinition> EntityTypes { get; } = new();

        public List<DictionaryAttributeDefinition> IncludedAttributes { get; } = new();

        public List<IReadOnlyCollection<DictionaryAttributeValue>> IncludedAttributeValues { get; } = new();

        public string FreeText { get; set; }

        public List<DictionaryAttributeDefinition> ExcludedAttributes { get; } = new();

        public List<DictionaryAttributeValue> ExcludedAttributeValues { get; } = new();
    }
}
