/*
 * An entity list with a Guid, unique attribute and entity type, which can write itself into an XML
 * element.
 */
using System;
using System.Xml.Linq;

namespace ZallaRen.EntityList
{
    public interface IEntityList
    {
        Guid Id { get; }
        string UniqueAttribute { get; }
        string EntityType { get; }
        void SaveToXml(XElement document);
    }
}
