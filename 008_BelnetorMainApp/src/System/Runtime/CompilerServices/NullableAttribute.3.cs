#pragma warning disable CS8618
using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Records the nullability of the annotated type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Initializes the attribute with a single non-default value.
        /// </summary>
        public NullableAttribute(byte value) => NullableFlags = new byte[] { value };

        /// <summary>
        /// Initializes the attribute with a flags array.
        /// </summary>
        public NullableAttribute(byte[] value) => NullableFlags = value;
    }
}
