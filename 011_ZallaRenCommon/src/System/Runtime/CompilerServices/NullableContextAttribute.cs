/*
 * Attribute holding one default nullability byte for members of the marked type or method that
 * carry no NullableAttribute of their own.
 */
#nullable disable warnings

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        public NullableContextAttribute(byte a)
        {
            this.Flag = a;
        }
    }
}
