/*
 * Internal attribute carrying one name string, set once through its constructor; it fits most type
 * and member kinds, at most once per target, and is not inherited.
 */
#nullable enable

namespace System.Runtime.CompilerServices;

/// <summary>
/// Used by extensions.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
internal sealed class ExtensionMarkerAttribute : Attribute
{
	public string Name { get; }

	public ExtensionMarkerAttribute(string name) => Name = name;
}
