/*
 * Internal module-level attribute recording a single integer version, fixed at construction.
 */
#nullable enable

namespace System.Runtime.CompilerServices;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed class RefSafetyRulesAttribute : Attribute
{
    public readonly int Version;

    public RefSafetyRulesAttribute(int version) => Version = version;
}
