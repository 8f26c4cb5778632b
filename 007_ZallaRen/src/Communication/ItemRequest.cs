using System;
using ZallaRen.Common.Entities;

namespace ZallaRen.Communication
{
    /// <summary>
    /// A request for one item by name; LastModified, when given, is the time of the copy the caller
    /// already has, so the server need only send a newer one.
    /// </summary>
    public sealed record ItemRequest(ItemIdentifier Name, DateTime? LastModified = null);
}
