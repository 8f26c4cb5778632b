/*
 * Defines an Architecture enum and several internal attribute classes inside the System and
 * Microsoft.CodeAnalysis namespaces, so code in this assembly can refer to them by their usual
 * names.
 */
namespace System.Runtime.InteropServices
{

    /// <summary>
    /// Members take implicit values X86 = 0, X64 = 1, Arm = 2, Arm64 = 3, so reordering them
    /// changes stored numbers.
    /// </summary>
    public enum Architecture
    {
        X86,
        X64,
        Arm,
        Arm64
    }
}

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{
    internal sealed class IsReadOnlyAttribute : global::System.Attribute
    {
    }


    internal sealed class IsByRefLikeAttribute : global::System.Attribute
    {
    }

    [global::System.AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : global::System.Attribute
    {
        /// <summary>
        /// Wraps the single byte in a one-element array, so NullableFlags is an array for either
        /// constructor.
        /// </summary>
        public NullableAttribute(byte a)
        {
            NullableFlags = new byte[] { a };
        }

        /// <summary>
        /// Stores the caller's array reference, not a copy, so later changes to that array show
        /// through.
        /// </summary>
        public NullableAttribute(byte[] a)
        {
            NullableFlags = a;
        }
    }

    [global::System.AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Method |
        AttributeTargets.Interface |
        AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableContextAttribute : global::System.Attribute
    {
        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }

    [global::System.AttributeUsage(
        AttributeTargets.Module,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : global::System.Attribute
    {
        /// <summary>
        /// Stores the integer unchanged in Version, with no range check.
        /// </summary>
        public RefSafetyRulesAttribute(int a)
        {
            Version = a;
        }
    }
}
