using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.EntityRelations
{
    /// <summary>
    /// A relation between entities (an owner and its funds): the children hold in
    /// <paramref name="ChildAttribute"/> the values that their parent holds in
    /// <paramref name="ParentAttribute"/>.
    /// </summary>
    public sealed record EntityRelationDefinition(string RelationName, string ParentAttribute, string ChildAttribute)
    {
        /// <summary>
        /// The attribute filters that find the other side of the relation of the entity with this
        /// meta: its children where it is the parent, else its parent; none where it has no value.
        /// </summary>
        public IReadOnlyList<(string, IReadOnlyList<string>)> CreateSearchQuery(MetaAttributeCollection meta, bool isParentRelation)
        {
            var (own, other) = isParentRelation ? (ParentAttribute, ChildAttribute) : (ChildAttribute, ParentAttribute);
            return meta.TryGetValues(own, out var values)
                ? new[] { (other, (IReadOnlyList<string>)values.Select(v => v.ToString()!).ToList()) }
                : new (string, IReadOnlyList<string>)[0];
        }
    }
}
