/*
 * Holds entity definitions keyed by type name, ignoring case, and reads and writes them as entity
 * elements. LoadFromXml adds one definition per entity element, with its title, hidden and
 * calculation attribute lists, to whatever is already held. SaveToXml writes every held definition
 * back in the shape LoadFromXml reads. All the IReadOnlyDictionary members read the one private
 * dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// The entity types of the data server by type name, as the entity dictionary file
    /// (client/config/EntityDictionary.xml) gives them:
    /// <c>&lt;entity name="TimeSeries" id="1" description="..." hidden="0" clientSide="0" defaultPresentationTemplate="..."&gt;</c>
    /// with <c>title</c>, <c>hidden</c> and <c>calculation</c> lists of <c>attr</c> elements.
    /// </summary>
    public sealed class EntityDefinitionCollection : IReadOnlyDictionary<string, EntityDefinition>, IXmlLoadSave
    {
        /// <summary>
        /// OrdinalIgnoreCase makes "timeseries" and "TimeSeries" the same key for the indexer,
        /// ContainsKey and TryGetValue alike.
        /// </summary>
        private readonly Dictionary<string, EntityDefinition> m_definitions = new Dictionary<string, EntityDefinition>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// An unknown type is an error that names it.
        /// </summary>
        public EntityDefinition this[string key] => m_definitions.TryGetValue(key, out var definition)
            ? definition
            : throw new KeyNotFoundException("The entity dictionary has no entity type " + key + ".");

        public IEnumerable<string> Keys => m_definitions.Keys;

        public IEnumerable<EntityDefinition> Values => m_definitions.Values;

        public int Count => m_definitions.Count;

        public bool ContainsKey(string key) => m_definitions.ContainsKey(key);

        public bool TryGetValue(string key, out EntityDefinition value) => m_definitions.TryGetValue(key, out value);

        public IEnumerator<KeyValuePair<string, EntityDefinition>> GetEnumerator() => m_definitions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Nothing is cleared first, so loading two documents merges them.
        /// </summary>
        public void LoadFromXml(XElement document)
        {
            foreach (var entity in document.Elements("entity"))
            {
                // A missing name, id, description or template attribute gives null. A missing
                // clientSide or hidden attribute gives false, while "1" or "true" gives true.
                var definition = new EntityDefinition(
                    (string)entity.Attribute("name"),
                    (string)entity.Attribute("id"),
                    (string)entity.Attribute("description"),
                    Attributes(entity, "title"),
                    Attributes(entity, "hidden"),
                    Attributes(entity, "calculation"),
                    (bool?)entity.Attribute("clientSide") ?? false,
                    (bool?)entity.Attribute("hidden") ?? false,
                    (string)entity.Attribute("defaultPresentationTemplate"));
                // A later entity with the same name, in any case, replaces the earlier one.
                m_definitions[definition.TypeName] = definition;
            }
        }

        public void SaveToXml(XElement document)
        {
            foreach (var definition in m_definitions.Values)
            {
                // The boolean hidden attribute and the hidden list element share a name, as they
                // do in the document LoadFromXml reads. Empty lists are still written as empty
                // elements.
                var entity = new XElement("entity",
                    new XAttribute("name", definition.TypeName),
                    new XAttribute("hidden", definition.IsHiddenFromUser),
                    new XAttribute("clientSide", definition.IsClientSide),
                    new XElement("title", definition.TitleAttributes.Select(a => new XElement("attr", a))),
                    new XElement("hidden", definition.HiddenAttributes.Select(a => new XElement("attr", a))),
                    new XElement("calculation", definition.CalculationAttributes.Select(a => new XElement("attr", a))));
                // SetAttributeValue leaves the attribute out when the value is null, so a null id,
                // description or template is never written as an empty attribute.
                entity.SetAttributeValue("id", definition.ServerId);
                entity.SetAttributeValue("description", definition.Description);
                entity.SetAttributeValue("defaultPresentationTemplate", definition.DefaultPresentationTemplate);
                document.Add(entity);
            }
        }

        /// <summary>
        /// A missing list element gives an empty list rather than null, so a definition's lists are
        /// never null. The attr values keep document order.
        /// </summary>
        private static List<string> Attributes(XElement entity, string list) =>
            entity.Element(list)?.Elements("attr").Select(a => a.Value).ToList() ?? new List<string>();
    }
}
