/*
 * Declares an empty, sealed, internal attribute used only as a marker.
 */
using System;

#pragma warning disable CS0436 // Type conflicts with imported type

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
