/*
 * Defines an attribute, limited to types, methods and delegates and not inherited, that stores one
 * byte in Flag.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
    AllowMultiple = false,
    Inherited = false)]
internal sealed partial class NullableContextAttribute : Attribute
{
    public NullableContextAttribute(byte a)
    {
        this.Flag = a;
    }
}
