#nullable enable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Enables nullable semantic for any reference type in enclosing scope, similar to `#nullable`
        /// </summary>
        public NullableContextAttribute(byte a)
        {
            // One flag applies as the default for every reference type in the enclosing scope.
            Flag = a;
        }
    }
}
