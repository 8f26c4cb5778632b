#pragma warning disable

#nullable enable

using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// This attribute allows us to define how undecorated nullable types should be represented within metadata,
    /// else they will be treated as oblivious.  This is possibly due to using an older compiler or being in an
    /// existing codebase.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// Holds a single flag when it applies to the whole type, or one flag per part of a
        /// constructed type.
        /// </summary>
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte flag)
        {
            // A single flag is wrapped in a one-element array, so readers always see an array.
            NullableFlags = new byte[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // The caller's array is kept as given.
            NullableFlags = flags;
        }
    }

    /// <summary>
    /// This attribute is used as an optimization to prevent having a larger number of <see cref="NullableAttribute"/> attributes
    /// in source.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// The default nullability for members of the marked type or method that carry no
        /// NullableAttribute of their own.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Applied to a module to record which version of the ref safety rules it was compiled with.
    /// </summary>
    [AttributeUsage(validOn: AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int version)
        {
            Version = version;
        }
    }
}
