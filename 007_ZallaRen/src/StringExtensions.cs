/*
 * Null-aware string helpers. The two Append methods join a base string and a description, dropping
 * the separator when either side is null or empty. When both are null they yield an empty string.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ZallaRen
{
  public static class StringExtensions
  {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNullOrEmpty([NotNullWhen(false)] this string value)
    {
      return string.IsNullOrEmpty(value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNullOrWhiteSpace([NotNullWhen(false)] this string value)
    {
      return string.IsNullOrWhiteSpace(value);
    }

    public static string AppendWithComma(this string @this, string description)
    {
      // Example: "a" and "b" give "a, b"; null and "b" give "b"; null and null give "" through the
      // final ??.
      return (IsNullOrEmpty(@this) ? description : (IsNullOrEmpty(description) ? @this : @this + ", " + description)) ?? string.Empty;
    }

    public static string AppendWithSquareBrackets(this string @this, string description)
    {
      // Example: "x" and "y" give "x [y]". A null base with a null description wraps to null, then
      // becomes "".
      return (IsNullOrEmpty(@this) ? WrapWithSquareBrackets(description) : (IsNullOrEmpty(description) ? @this : @this + " " + WrapWithSquareBrackets(description))) ?? string.Empty;
    }

    [return: NotNullIfNotNull("@this")]
    public static string? WrapWithSquareBrackets(this string @this)
    {
      if (!IsNullOrEmpty(@this))
      {
        return "[" + @this + "]";
      }
      // Null or empty input comes back unchanged, so "" never becomes "[]".
      return @this;
    }
  }
}
