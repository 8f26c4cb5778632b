/*
 * Declares an empty, internal, sealed attribute in System.Runtime.CompilerServices with no
 * members.
 */
using System;

namespace System.Runtime.CompilerServices
{
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    }
}
