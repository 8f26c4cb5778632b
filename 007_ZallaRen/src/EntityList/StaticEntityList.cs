using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Common;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// A fixed list of entities of one type, each by its name (key) and an optional description, as
    /// an entity list document holds it: the EntityModel element names the type, one Entity element
    /// per entity in list order, all in the element's namespace.
    /// </summary>
    public class StaticEntityList : IEntityList
    {
        private const string EntityElementName = "Entity";
        private const string NameAttributeName = "Name";
        private const string DescriptionAttributeName = "Description";

        public StaticEntityList(string entityType, IReadOnlyList<(string Key, string? Description)> entities)
        {
            EntityType = entityType;
            EntityNames = entities.Select(e => e.Key).ToList();
            EntityDescriptions = entities.Select(e => e.Description).ToList();
        }

        public Guid Id { get; } = Guid.NewGuid();

        public string UniqueAttribute => WellKnownAttributeNames.EntityPrimName;

        public string EntityType { get; }

        public IReadOnlyList<string> EntityNames { get; }

        /// <summary>
        /// In step with <see cref="EntityNames"/>; null where an entity has no description.
        /// </summary>
        public IReadOnlyList<string?> EntityDescriptions { get; }

        public void SaveToXml(XElement document)
        {
            var ns = document.Name.Namespace;
            if (document.Attribute(ns + NameAttributeName) == null)
            {
                document.Add(new XAttribute(ns + NameAttributeName, EntityType));
            }

            for (int i = 0; i < EntityNames.Count; i++)
            {
                var entity = new XElement(ns + EntityElementName, new XAttribute(ns + NameAttributeName, EntityNames[i]));
                if (EntityDescriptions[i] != null)
                {
                    entity.Add(new XAttribute(ns + DescriptionAttributeName, EntityDescriptions[i]!));
                }
                document.Add(entity);
            }
        }

        /// <summary>
        /// The entities of a document that <see cref="SaveToXml"/> wrote.
        /// </summary>
        protected static IReadOnlyList<(string Key, string? Description)> LoadEntities(XElement document)
        {
            var ns = document.Name.Namespace;
            return document.Elements(ns + EntityElementName)
                .Select(e => ((string)e.Attribute(ns + NameAttributeName)!, (string?)e.Attribute(ns + DescriptionAttributeName)))
                .ToList();
        }

        protected static string LoadEntityType(XElement document) =>
            (string?)document.Attribute(document.Name.Namespace + NameAttributeName) ?? string.Empty;
    }
}
