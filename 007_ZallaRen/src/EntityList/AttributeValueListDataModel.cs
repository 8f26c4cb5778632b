using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// A search filter on one attribute: the attribute (Name) with its description, and the values
    /// that the filter holds (none: the attribute must be set). Its entity list is a
    /// <see cref="StaticAttributeValueList"/> of those values.
    /// </summary>
    public sealed class AttributeValueListDataModel : IEntityListDataModel
    {
        private readonly DictionaryAttributeDefinition? m_definition;

        public AttributeValueListDataModel(string attribute, string description, IReadOnlyList<string> values, DictionaryAttributeDefinition? definition = null)
        {
            Name = attribute;
            Description = description;
            m_definition = definition;
            List = new StaticAttributeValueList(attribute, values.Distinct().ToList());
        }

        public string Name { get; }

        public string Description { get; }

        public StringWithTranslation DescriptionWithTranslation => new StringWithTranslation(Description);

        public StaticAttributeValueList List { get; }

        public IReadOnlyList<string> Values => List.AttributeValues;

        public IEntityList EntityList => List;

        /// <summary>
        /// The values as the user reads them, comma separated.
        /// </summary>
        public async Task<string> GetValueDescription()
        {
            if (m_definition == null)
                return string.Join(", ", Values);

            var texts = new List<string>();
            foreach (var value in Values)
                texts.Add(await m_definition.GetValuePresentationText(m_definition.ConvertValueFromInvariantString(value)).ConfigureAwait(false));
            return string.Join(", ", texts);
        }

        public bool IsEquivalentTo(IEntityListDataModel other) =>
            other is AttributeValueListDataModel list && list.Name == Name && list.Values.OrderBy(v => v).SequenceEqual(Values.OrderBy(v => v));

        public void SaveToXml(XElement document) => List.SaveToXml(document);

        public bool IsMatch(string attributeId, string valueId) => attributeId == Name && Values.Contains(valueId);

        /// <summary>
        /// This filter with the values of another filter on the same attribute added.
        /// </summary>
        public AttributeValueListDataModel Combine(AttributeValueListDataModel other) =>
            other.Name == Name
                ? new AttributeValueListDataModel(Name, Description, Values.Concat(other.Values).ToList(), m_definition)
                : throw new InvalidOperationException("Filters on '" + Name + "' and '" + other.Name + "' cannot be combined");

        /// <summary>
        /// This filter without the values of another filter on the same attribute.
        /// </summary>
        public AttributeValueListDataModel Without(AttributeValueListDataModel other) =>
            new AttributeValueListDataModel(Name, Description, Values.Where(v => other.Name != Name || !other.Values.Contains(v)).ToList(), m_definition);
    }
}
