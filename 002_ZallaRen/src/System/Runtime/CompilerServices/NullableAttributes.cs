using System;

namespace System.Runtime.CompilerServices
{
    // Used to indicate the nullability of reference types, must only be used on reference types
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// One flag per reference type position in the annotated signature, in declaration order.
        /// </summary>
        public readonly byte[] NullableFlags;

        /// <summary>
        /// A single flag covers every position at once.
        /// </summary>
        public NullableAttribute(byte flag) => NullableFlags = new byte[] { flag };
        public NullableAttribute(byte[] flags) => NullableFlags = flags;
    }
}

namespace System.Runtime.CompilerServices
{
    // Used to specify the default nullability of reference types passed as parameters to methods
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        /// <summary>
        /// Default flag applied to members inside this scope that carry no NullableAttribute of
        /// their own.
        /// </summary>
        public NullableContextAttribute(byte flag) => Flag = flag;
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Declares which version of the ref safety rules the module was built under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int version) => Version = version;
    }
} 
