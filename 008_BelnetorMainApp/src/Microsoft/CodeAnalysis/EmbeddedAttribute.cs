using System;
using System.Diagnostics.CodeAnalysis;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that a type has been added to the assembly by the compiler, and not
    /// by the original user.
    ///
    /// Type with this attribute will be excluded from certain features, like InternalsVisibleTo. 
    /// </summary>
#pragma warning disable CA1812 // Unused class
    internal sealed class EmbeddedAttribute : Attribute
#pragma warning restore CA1812
    {
        /// <summary>
        /// Marks compiler-added types so that features such as InternalsVisibleTo skip them.
        /// </summary>
        public EmbeddedAttribute() { }
    }
}
