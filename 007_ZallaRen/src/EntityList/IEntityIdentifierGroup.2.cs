/*
 * Describes a group of entity identifiers: its child identifiers, whether it acts as a header, and
 * its string id.
 */
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.EntityList
{
    public interface IEntityIdentifierGroup
    {
        IEnumerable<IEntityIdentifier> Children { get; }

        bool IsGroupHeader { get; }

        string GroupId { get; }
    }
}
