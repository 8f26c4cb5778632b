/*
 * Defines a module-level attribute that stores its constructor's integer in Version.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
    AttributeTargets.Module,
    AllowMultiple = false,
    Inherited = false)]
internal sealed partial class RefSafetyRulesAttribute : Attribute
{
    public RefSafetyRulesAttribute(int a)
    {
        this.Version = a;
    }
}
