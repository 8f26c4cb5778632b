#pragma warning disable IDE1006
// Workarounds for missing .NET CLR features.

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Marks the attribute types below as local to this assembly, as the compiler expects for
    /// attributes it emits.
    /// </summary>
    internal sealed class EmbeddedAttribute : global::System.Attribute { }
}

namespace System.Runtime.CompilerServices
{
    // The argument for an occurrence of a reference type without annotation or
    // the top-level nullability of an occurrence of a generic type without annotation.
    [global::System.AttributeUsage(global::System.AttributeTargets.Class
        | global::System.AttributeTargets.Property
        | global::System.AttributeTargets.Field
        | global::System.AttributeTargets.Event
        | global::System.AttributeTargets.Parameter
        | global::System.AttributeTargets.ReturnValue
        | global::System.AttributeTargets.GenericParameter,
        AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : global::System.Attribute
    {
        /// <summary>
        /// Nullability attributes the compiler emits but the framework lacks, so nullable
        /// annotations compile against .NET Framework 4.7.2.
        /// </summary>
        public NullableAttribute(byte a) => NullableFlags = new byte[] { a };
        public NullableAttribute(byte[] a) => NullableFlags = a;
    }

    // The default nullability for an occurrence of a type or generic type without annotation in member declarations.
    [global::System.AttributeUsage(global::System.AttributeTargets.Class
        | global::System.AttributeTargets.Struct
        | global::System.AttributeTargets.Method
        | global::System.AttributeTargets.Interface
        | global::System.AttributeTargets.Delegate,
        AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : global::System.Attribute
    {
        /// <summary>
        /// Sets the default nullability for members of the annotated type or method unless they
        /// carry their own attribute.
        /// </summary>
        public NullableContextAttribute(byte a) => Flag = a;
    }

    [global::System.AttributeUsage(global::System.AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : global::System.Attribute
    {
        /// <summary>
        /// Records the ref safety rules version the module was compiled with.
        /// </summary>
        public RefSafetyRulesAttribute(int a) => this.Version = a;
    }
}
