namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// These compiler support types are declared internal so that each assembly carries its own
    /// copy.
    /// </summary>
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}
namespace System.Runtime.CompilerServices
{
#pragma warning disable CS8653 // default null for attribute param
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Initializes the <see cref="NullableAttribute"/> with the specified
        /// value.
        /// </summary>
        /// <param name="a">
        /// A nullability flag.
        /// </param>
        public NullableAttribute(byte a)
        {
            // A single flag is wrapped in a one-element array so both constructors expose the same
            // array shape.
            NullableFlags = new byte[1] { a };
        }

        /// <summary>
        /// Initializes the <see cref="NullableAttribute"/> with the specified array
        /// of values.
        /// </summary>
        /// <param name="a">
        /// An array of nullability flags.
        /// </param>
        public NullableAttribute(byte[] a)
        {
            // The array is stored as passed, so a null or empty array is kept as it stands.
            this.NullableFlags = a;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Initializes the <see cref="NullableContextAttribute"/>.
        /// </summary>
        /// <param name="a">
        /// Nullability flag.
        /// </param>
        public NullableContextAttribute(byte a)
        {
            // This one flag sets the default nullability for every member inside the marked type
            // or method.
            Flag = a;
        }
    }
#pragma warning restore CS8653

    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Initializes the <see cref="RefSafetyRulesAttribute"/>.
        /// </summary>
        /// <param name="a">
        /// A version flag.
        /// </param>
        public RefSafetyRulesAttribute(int a)
        {
            // Only one instance per module is allowed, so the module has a single ref-safety rules
            // version.
            Version = a;
        }
    }
}
