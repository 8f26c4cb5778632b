/*
 * Declares an empty, internal, sealed attribute in Microsoft.CodeAnalysis that carries no data.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
