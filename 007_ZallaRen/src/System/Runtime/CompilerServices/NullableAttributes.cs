#nullable enable

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Represents the internal <c>NullableAttribute</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// One flag per position in the annotated type; the single-byte constructor wraps its flag
        /// in an array of length one.
        /// </summary>
        public readonly byte[] NullableFlags;

        /// <summary>
        /// Represents the internal <c>NullableAttribute(byte)</c>.
        /// </summary>
        public NullableAttribute(byte flag) => NullableFlags = new byte[] { flag };
        /// <summary>
        /// Represents the internal <c>NullableAttribute(byte[])</c>.
        /// </summary>
        public NullableAttribute(byte[] flags) => NullableFlags = flags;
    }
}


namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Represents the internal <c>NullableContextAttribute</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// The default nullability that applies to members inside the annotated scope that carry no
        /// flags of their own.
        /// </summary>
        public readonly byte Flag;

        /// <summary>
        /// Represents the internal <c>NullableContextAttribute(byte)</c>.
        /// </summary>
        public NullableContextAttribute(byte flag) => Flag = flag;
    }
}
