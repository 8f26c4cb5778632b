using System.Collections.Generic;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// An item that names the entities it stands for (series, lists), for instance when it is
    /// dragged or copied.
    /// </summary>
    public interface IEntityIdentifierSource
    {
        IEnumerable<object> Identifiers { get; }
    }
}
