/*
 * Attribute recording nullability annotations on declarations as bytes; nullable warnings are
 * disabled in this file.
 */
#nullable disable warnings

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue |
                              AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Single-byte form: one flag covers the whole type.
        /// </summary>
        public NullableAttribute(byte a)
        {
            this.NullableFlags = new byte[] { a };
        }
        /// <summary>
        /// Array form: one flag per type component, stored as passed.
        /// </summary>
        public NullableAttribute(byte[] a)
        {
            this.NullableFlags = a;
        }
    }
}
