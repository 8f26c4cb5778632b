/*
 * Minimal contract for an attribute value list, identified only by a Guid.
 */
using System;

namespace ZallaRen.EntityList
{
    public interface IAttributeValueList
    {
        Guid Id { get; }
    }
}
