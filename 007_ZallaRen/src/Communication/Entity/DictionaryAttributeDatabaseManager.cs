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
        private readonly object m_lock = new object();
        private IDictionaryAttributeCollection? m_seen;
        private DictionaryAttributeDatabaseStatus m_status = new DictionaryAttributeDatabaseStatus(0, null, default, default);

        /// <summary>
        /// The registrations hand in an entity loader of its own, apart from the collecting one;
        /// the dictionary comes from its file, so nothing here goes through that loader.
        /// </summary>
        public DictionaryAttributeDatabaseManager(IEntityLoader entityLoader, IDictionaryAttributeCollectionSource source)
        {
            m_source = source;
        }

        private IDictionaryAttributeDatabase Database => (IDictionaryAttributeDatabase)m_source.AttributeCollection;

        /// <summary>
        /// The dictionary that the lookups answer from: how many dictionaries the source has read
        /// (its version), when the first was read in full and when the current one came. The
        /// dictionary comes whole from its file, so there is no incremental update token.
        /// </summary>
        public DictionaryAttributeDatabaseStatus GetStatus()
        {
            var collection = m_source.AttributeCollection;
            lock (m_lock)
            {
                if (!ReferenceEquals(collection, m_seen))
                {
                    var now = DateTime.Now;
                    m_status = new DictionaryAttributeDatabaseStatus(m_status.Version + 1, null, m_seen == null ? now : m_status.LastFullReload, now);
                    m_seen = collection;
                }
                return m_status;
            }
        }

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

    public sealed record DictionaryAttributeDatabaseStatus(int Version, string? UpdateToken, DateTime LastFullReload, DateTime LastUpdated);
}
