using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Nullable metadata the C# compiler emits, declared here for targets whose base library lacks
    /// it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>Specifies whether the annotation applies to the type it decorates.</summary>
        public readonly byte[] NullableFlags;

        /// <summary>Initializes the attribute with a single byte.</summary>
        /// <param name="a">The annotation that applies to the type annotated.</param>
        public NullableAttribute(byte a)
        {
            // One byte applies the same annotation to every part of the type.
            NullableFlags = new byte[] { a };
        }

        /// <summary>Initializes the attribute with an array of bytes.</summary>
        /// <param name="a">The annotations that apply to the type annotated.</param>
        public NullableAttribute(byte[] a)
        {
            NullableFlags = a;
        }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>Specifies the default nullable context used by all unannotated constructs.</summary>
        public readonly byte Flag;

        /// <summary>Initializes the attribute with a single byte.</summary>
        /// <param name="a">The annotation that applies to all unannotated constructs.</param>
        public NullableContextAttribute(byte a)
        {
            // Default annotation for unannotated members inside the decorated scope.
            Flag = a;
        }
    }
}

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Marks compiler-support types as local to this assembly.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Records the ref safety rules the module was compiled with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int a)
        {
            Version = a;
        }
    }
}
