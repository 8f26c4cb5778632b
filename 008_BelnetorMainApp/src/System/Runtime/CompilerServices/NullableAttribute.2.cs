/*
 * An attribute that carries a byte array of nullability flags for the members and type parts
 * listed in AttributeUsage.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field |
        AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property |
        AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// The single-byte form is stored as a one-element array, so readers always see an array.
        /// </summary>
        public NullableAttribute(byte a)
        {
            NullableFlags = new byte[] { a };
        }

        public NullableAttribute(byte[] a)
        {
            NullableFlags = a;
        }
    }
}
