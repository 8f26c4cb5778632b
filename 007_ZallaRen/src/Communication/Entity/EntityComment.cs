using System;
using System.Collections.Generic;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// The comments on an entity, one text each, in the order the server gives them.
    /// </summary>
    public sealed record EntityComment(string PrimaryName, IReadOnlyList<string> Comments)
    {
        public override string ToString() => string.Join(Environment.NewLine, Comments);
    }
}
