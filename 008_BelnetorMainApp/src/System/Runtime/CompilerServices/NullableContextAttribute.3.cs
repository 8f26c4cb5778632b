using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Specifies the default nullable context used in the context of where this attribute appears.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Initializes the attribute with a non-default value.
        /// </summary>
        public NullableContextAttribute(byte value)
        {
            // Flag holds the default nullability for the annotated scope. It takes the single byte
            // that was given to the constructor, and the value is kept exactly as passed.
            Flag = value;
        }
    }
}
