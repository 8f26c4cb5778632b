#nullable enable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Initializes the semantics for a single, (mandatory) type.
        /// </summary>
        public NullableAttribute(byte a)
        {
            // A single flag is stored as a one-element array so both constructors expose the same
            // shape.
            NullableFlags = new[] { a };
        }

        /// <summary>
        /// Initializes the semantics for multiple generic type parameters.
        /// </summary>
        public NullableAttribute(byte[] a)
        {
            // The array is kept as given, one flag per type position.
            NullableFlags = a;
        }
    }
}
