using System.Collections.Generic;
using System.Linq;
using ZallaRen.Translations;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// One value of an attribute's value list: its id (Value), its texts, and its place in the value
    /// hierarchy, which the attribute database looks up. The texts come in the language that the
    /// database read them in (dbLanguageAccessor).
    /// </summary>
    public sealed class DictionaryAttributeValue
    {
        private readonly IDictionaryAttributeDatabase m_database;

        public DictionaryAttributeValue(
            IDictionaryAttributeDatabase database,
            DictionaryAttributeDefinition attributeDefinition,
            object value,
            int serverId,
            string description,
            string comment,
            IDbLanguageAccessor dbLanguageAccessor)
        {
            m_database = database;
            AttributeDefinition = attributeDefinition;
            Value = value;
            ServerId = serverId;
            Description = description;
            Comment = comment;
        }

        public DictionaryAttributeDefinition AttributeDefinition { get; }

        public string AttributeDefinitionId => AttributeDefinition?.Id;

        public object Value { get; }

        public int ServerId { get; }

        public string Description { get; }

        public string Comment { get; }

        public bool HasParentValues => m_database?.HasParentValues(ServerId) ?? false;

        public IReadOnlyCollection<DictionaryAttributeValue> SubValues
            => m_database?.FindDictionaryAttributeChildValues(ServerId).Values.ToList() ?? new List<DictionaryAttributeValue>();

        public bool HasSubValues => SubValues.Count > 0;

        /// <summary>
        /// The nearest value above this one in the value hierarchy that belongs to the attribute
        /// given (a region's country, a country's region), or null when there is none.
        /// </summary>
        public DictionaryAttributeValue GetFirstSpecificParent(string attributeId)
            => m_database?.FindDictionaryAttributeParentValues(ServerId, m_database.FindDictionaryAttributeDefinitionByServerId).Values
                .FirstOrDefault(p => string.Equals(p.AttributeDefinitionId, attributeId, System.StringComparison.OrdinalIgnoreCase));

        public DictionaryAttributeValue GetFirstSpecificParent(DictionaryAttributeDefinition attributeDefinition)
            => GetFirstSpecificParent(attributeDefinition.Id);

        public override string ToString() => Description ?? Value?.ToString();
    }
}
