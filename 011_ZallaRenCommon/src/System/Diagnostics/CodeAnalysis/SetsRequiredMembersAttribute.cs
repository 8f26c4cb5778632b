namespace System.Diagnostics.CodeAnalysis;

/// <summary>
/// Indicates that the specified constructor sets all required members for the current type, and
/// callers do not need to set any required members themselves.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor, Inherited = false, AllowMultiple = false)]
public sealed class SetsRequiredMembersAttribute : Attribute
{
}
