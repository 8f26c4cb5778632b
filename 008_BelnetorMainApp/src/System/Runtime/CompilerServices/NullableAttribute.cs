/*
 * Declares an internal attribute in System.Runtime.CompilerServices that holds a byte array,
 * applicable once to classes, properties, fields, events, parameters, return values and generic
 * parameters.
 */
#pragma warning disable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte a)
        {
            // The single-byte form is wrapped in a one-element array, so readers always see an
            // array.
            NullableFlags = new byte[] { a };
        }

        public NullableAttribute(byte[] a)
        {
            // The array reference is stored as given, without copying.
            NullableFlags = a;
        }
    }
}
