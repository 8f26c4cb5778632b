namespace System;

/// <summary>
/// Provides the <see cref="string"/> members that take a single character under one name for every
/// target framework.
/// </summary>
public static class StringPoly
{
    /// <summary>
    /// Returns whether the character occurs within the text (ordinal comparison).
    /// </summary>
    public static bool Contains(string text, char value) => text.Contains(value);
}
