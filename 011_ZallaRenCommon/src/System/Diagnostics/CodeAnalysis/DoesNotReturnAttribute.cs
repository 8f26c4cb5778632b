namespace System.Diagnostics.CodeAnalysis;

/// <summary>
/// Specifies that a method doesn't return.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false)]
public sealed class DoesNotReturnAttribute : Attribute
{
}
