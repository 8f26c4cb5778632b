using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that the attributed type is to be embedded into the consumer's assembly at
    /// compile time.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
