/*
 * Defines an attribute that carries a byte array of nullability flags for classes, members,
 * parameters, return values and generic parameters; at most one is allowed per target and it is
 * not inherited.
 */
namespace System.Runtime.CompilerServices
{
    #pragma warning disable 0436 // Suppress types conflicting with those embedded from another assembly
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        public NullableAttribute(byte flag)
        {
            // A single flag is wrapped in a one-element array, so readers always see an array.
            NullableFlags = new[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // The caller's array is stored without copying, so later changes to it show through.
            NullableFlags = flags;
        }
    }
}
