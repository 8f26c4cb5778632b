/*
 * Defines an internal attribute holding one Name string, set by its constructor. It applies to
 * types, members and delegates, may appear at most once per target and is not inherited.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method |
        AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
        AttributeTargets.Interface | AttributeTargets.Delegate,
    AllowMultiple = false,
    Inherited = false)]
internal sealed class ExtensionMarkerAttribute : Attribute
{
    public string Name { get; }

    public ExtensionMarkerAttribute(string name)
    {
        this.Name = name;
    }
}
