using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// The attribute dictionary database of a container: answers its lookups from the dictionary
    /// that the collection source has read.
    /// </summary>
    public sealed class DictionaryAttributeDatabaseManager : IDictionaryAttributeDatabase
    {
        private readonly IDictionaryAttributeCollectionSource m_source;

        /// <summary>
        /// The registrations hand in an entity loader of its own, apart from the collecting one;
        /// the dictionary comes from its file, so nothing here goes through that loader.
        /// </summary>
        public DictionaryAttributeDatabaseManager(IEntityLoader entityLoader, IDictionaryAttributeCollectionSource source)
        {
            m_source = source;
        }

        private IDictionaryAttributeDatabase Database => (IDictionaryAttributeDatabase)m_source.AttributeCollection;

        public DictionaryAttributeDefinition? FindDictionaryAttributeDefinitionByServerId(int parentServerId) => Database.FindDictionaryAttributeDefinitionByServerId(parentServerId);

        public Task<DictionaryAttributeValue?> FindDictionaryAttributeValue(DictionaryAttributeDefinition definition, object value, CancellationToken cancellationToken) => Database.FindDictionaryAttributeValue(definition, value, cancellationToken);

        public DictionaryAttributeValue? FindDictionaryAttributeValueFromServerId(DictionaryAttributeDefinition definition, int serverId) => Database.FindDictionaryAttributeValueFromServerId(definition, serverId);

        public ValueTask<int?> FindDictionaryAttributeValueServerId(DictionaryAttributeDefinition definition, object value, CancellationToken cancellationToken) => Database.FindDictionaryAttributeValueServerId(definition, value, cancellationToken);

        public DictionaryAttributeDefinition? FindDictionaryAttributeDefinition(string id) => Database.FindDictionaryAttributeDefinition(id);

        public IReadOnlyCollection<DictionaryAttributeValue> FindDictionaryAttributeValues(DictionaryAttributeDefinition definition) => Database.FindDictionaryAttributeValues(definition);

        public Task<IEnumerable<DictionaryAttributeValue>> FindDictionaryAttributeValues(DictionaryAttributeDefinition definition, IReadOnlyCollection<object> values, CancellationToken cancellationToken) => Database.FindDictionaryAttributeValues(definition, values, cancellationToken);

        public int FindDictionaryAttributeValueCount(DictionaryAttributeDefinition definition) => Database.FindDictionaryAttributeValueCount(definition);

        public IDictionary<object, DictionaryAttributeValue> FindDictionaryAttributeChildValues(int parentValueId) => Database.FindDictionaryAttributeChildValues(parentValueId);

        public IDictionary<object, DictionaryAttributeValue> FindDictionaryAttributeParentValues(int childValueId, Func<int, DictionaryAttributeDefinition> definitionLoader) => Database.FindDictionaryAttributeParentValues(childValueId, definitionLoader);

        public bool HasParentValues(int childValueId) => Database.HasParentValues(childValueId);

        public DictionaryAttributeDefinition CreateUndefinedDefinition(string id) => Database.CreateUndefinedDefinition(id);
    }
}
