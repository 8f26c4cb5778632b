/*
 * Builds a QuerySet for a COM search, one filter per call, and every call changes the single Set
 * instance that the property exposes. Names are resolved against two dictionaries given at
 * construction, entity types by id and attributes by name, and any unknown name or value raises
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ZallaRen;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;

namespace Belnetor.ComApi
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ISearchQuery))]
    [Guid("6C13357A-E680-41A7-AB7C-AFC4B1907306")]
    public sealed class SearchQueryWrapper : ISearchQuery
    {
        private readonly IEntityDefinitionCollectionSource m_entityDefinitionCollectionSource;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;

        public SearchQueryWrapper(
            IEntityDefinitionCollectionSource entityDefinitionCollectionSource,
            IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource)
        {
            m_entityDefinitionCollectionSource = entityDefinitionCollectionSource;
            m_attributeCollectionSource = dictionaryAttributeCollectionSource;
        }

        public QuerySet Set { get; } = new QuerySet();

        public bool IncludeDiscontinued { get; set; }

        public string Text

        {
            // A null FreeText reads back as an empty string.
            get => Set.FreeText ?? string.Empty;
            set => Set.FreeText = value;
        }

        public void SetEntityTypeFilter(object entityTypes)
        {
            // Clearing first makes each call replace the earlier entity-type filter instead of
            // adding to it.
            Set.EntityTypes.Clear();

            foreach (string id in Database.ResolveStrings(entityTypes))
            {
                try
                {
                    Set.EntityTypes.Add(m_entityDefinitionCollectionSource.EntityDefinitionCollection[id]);
                }
                catch (KeyNotFoundException exception)
                {
                    // The indexer's KeyNotFoundException is rethrown as InvalidOperationException
                    // naming the id, with the original kept as the inner exception.
                    throw new InvalidOperationException(FormattableString.Invariant($"Unknown entity type '{id}'."), exception);
                }
            }
        }

        public void AddAttributeFilter(string attributeName, bool include)
        {
            if (include)
            {
                Set.IncludedAttributes.Add(GetAttribute(attributeName));
            }
            else
            {
                Set.ExcludedAttributes.Add(GetAttribute(attributeName));
            }
        }

        public void AddAttributeValueFilter(string attributeName,  object attributeValues, bool include)
        {
            DictionaryAttributeDefinition attribute = GetAttribute(attributeName);
            // The query is lazy: each lookup blocks on the async TryGetValue through Result, runs
            // only when enumerated below, and throws for a key whose lookup gives null.
            var values = Database.ResolveList(attributeValues)
                .Select(key => attribute.TryGetValue(key).Result ?? throw new InvalidOperationException(FormattableString.Invariant($"Unknown attribute value '{key}' for attribute '{attributeName}'.")));

            if (include)
            {
                // Included values are added as one list per call, so each call forms its own
                // group, while excluded values are added one at a time.
                Set.IncludedAttributeValues.Add(values.ToList());
            }
            else
            {
                foreach (DictionaryAttributeValue value in values)
                {
                    Set.ExcludedAttributeValues.Add(value);
                }
            }
        }

        private DictionaryAttributeDefinition GetAttribute(string attributeName)
        {
            DictionaryAttributeDefinition attribute;
            if (!m_attributeCollectionSource.AttributeCollection.TryGetValue(attributeName, out attribute))
            {
                throw new InvalidOperationException("Unknown attribute '" + attributeName + "'.");
            }

            return attribute;
        }
    }
}
