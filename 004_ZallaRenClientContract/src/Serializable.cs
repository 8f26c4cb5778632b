using System;

namespace ZallaRen.ClientContract;

/// <summary>
/// This attribute goes on methods only, at most once on each. Overrides inherit it.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
internal sealed class InvocationTypeAttribute(InvokeUsingType invokeType) : Attribute;

/// <summary>
/// Information about a tag.
/// </summary>
public sealed record TagInfo(
    /// <summary>
    /// The tag identifier.
    /// </summary>
    string Id,
    /// <summary>
    /// The localized tag name;
    /// </summary>
    string Name,
    /// <summary>
    /// The localized tag description.
    /// </summary>
    string Description,
    /// <summary>
    /// The tag catalog parent identifier.
    /// </summary>
    string ParentId);

/// <summary>
/// A tag with associated debug info.
/// </summary>
public sealed record TagIdWithDebugInfo(string Id, string DebugInfo);
