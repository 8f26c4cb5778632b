/*
 * Groups entity identifiers as children under a group id, with a flag for header items.
 */
using ZallaRen.Common.Entities;
using ZallaRen.ComponentModel;
using System.Collections.Generic;

namespace ZallaRen.EntityList
{
    public interface IEntityIdentifierGroup
    {
        IEnumerable<IEntityIdentifier> Children { get; }
        bool IsGroupHeader { get; }
        string GroupId { get; }
    }
}
