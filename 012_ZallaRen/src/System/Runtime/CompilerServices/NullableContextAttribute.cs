/*
 * Defines an attribute that carries one nullability flag for a type, delegate, interface, method
 * or struct; at most one per target, not inherited.
 */
namespace System.Runtime.CompilerServices
{
    #pragma warning disable 0436 // Suppress types conflicting with those embedded from another assembly
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Stores the single byte as given, without range checks.
        /// </summary>
        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }
}
