namespace Microsoft.CodeAnalysis
{
    using System;

    /// <summary>
    /// Specifies that a type has already been compiled into the current assembly and should not be emitted.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
