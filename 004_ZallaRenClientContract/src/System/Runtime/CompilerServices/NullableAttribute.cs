// https://github.com/dotnet/roslyn/blob/main/docs/features/nullable-metadata.md#the-nullableattribute
namespace System.Runtime.CompilerServices;

#nullable enable

using System;

/// <summary>Indicates that a type has null value as a valid value.</summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
internal sealed class NullableAttribute : Attribute
{
    /// <summary>
    /// One flag per type position; the single-byte form applies its one flag to all positions.
    /// </summary>
    public readonly byte[] NullableFlags;

    /// <summary>Initializes the attribute with a single byte.</summary>
    /// <param name="t">The flag value.</param>
    public NullableAttribute(byte t)
    {
        // Wraps the single flag in a one-element array so readers handle both forms alike.
        this.NullableFlags = new[] { t };
    }

    /// <summary>Initializes the attribute with an array of bytes.</summary>
    /// <param name="t">The flag values.</param>
    public NullableAttribute(byte[] t)
    {
        // Keeps the caller's array as given, without copying it.
        this.NullableFlags = t;
    }
}
