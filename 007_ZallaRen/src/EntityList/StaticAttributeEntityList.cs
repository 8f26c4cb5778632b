using System.Xml.Linq;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// A <see cref="StaticEntityList"/> read from an entity list document (its EntityModel element).
    /// The entity type is also the attribute whose values the entity names are, as a search filter
    /// uses them.
    /// </summary>
    public class StaticAttributeEntityList : StaticEntityList
    {
        public StaticAttributeEntityList(XElement document) : base(LoadEntityType(document), LoadEntities(document))
        {
        }
    }
}
