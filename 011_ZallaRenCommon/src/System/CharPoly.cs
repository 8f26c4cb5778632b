namespace System;

/// <summary>
/// Provides polyfills for the <see cref="char"/> type.
/// </summary>
public static class CharPoly
{
    /// <summary>
    /// Indicates whether the specified character is in the range '0'-'9'.
    /// </summary>
    /// <param name="c"> The character to evaluate. </param>
    /// <returns>
    /// <see langword="true"/> if the character is in the range '0'-'9'; otherwise <see langword="false"/>.
    /// </returns>
    public static bool IsAsciiDigit(char c) => (uint)(c - '0') <= '9' - '0';
}
