using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace System;

/// <summary>
/// Provides methods for extending the functionality of the
/// <see cref="ArgumentOutOfRangeException"/> class.
/// </summary>
public static class ArgumentOutOfRangeExceptionEx
{
    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is not equal
    /// to other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    /// <param name="value"> The argument to check. </param>
    /// <param name="other"> The value to compare against. </param>
    [DoesNotReturn]
    public static void ThrowNotEqual<T>(string paramName, T value, T other) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            FormattableStringEx.CurrentCulture($"'{paramName}' ('{value}') must be not equal to '{other}'."));

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is zero.
    /// </summary>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    [DoesNotReturn]
    private static void ThrowZero(string paramName) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            $"'{paramName}' must be a non-zero value.");

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is negative.
    /// </summary>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    [DoesNotReturn]
    private static void ThrowNegative(string paramName) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            $"'{paramName}' must be a non-negative value.");

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is negative or zero.
    /// </summary>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    [DoesNotReturn]
    private static void ThrowNegativeOrZero(string paramName) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            $"'{paramName}' must be a non-negative and non-zero value.");

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is less than
    /// other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    /// <param name="other"> The value to compare against. </param>
    [DoesNotReturn]
    private static void ThrowLess<T>(string paramName, T other) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            FormattableStringEx.CurrentCulture($"'{paramName}' must be greater than or equal to '{other}'."));

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is less than
    /// or equal to other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    /// <param name="other"> The value to compare against. </param>
    [DoesNotReturn]
    private static void ThrowLessOrEqual<T>(string paramName, T other) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            FormattableStringEx.CurrentCulture($"'{paramName}' must be greater than '{other}'."));

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is greater
    /// than other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    /// <param name="other"> The value to compare against. </param>
    [DoesNotReturn]
    private static void ThrowGreater<T>(string paramName, T other) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            FormattableStringEx.CurrentCulture($"'{paramName}' must be less than or equal to '{other}'."));

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is greater
    /// than or equal to other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    /// <param name="other"> The value to compare against. </param>
    [DoesNotReturn]
    private static void ThrowGreaterOrEqual<T>(string paramName, T other) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            FormattableStringEx.CurrentCulture($"'{paramName}' must be less than '{other}'."));

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is equal to
    /// other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="value"> The argument to check. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    /// <param name="other"> The value to compare against. </param>
    [DoesNotReturn]
    private static void ThrowEqual<T>(T value, T other, string paramName) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            FormattableStringEx.CurrentCulture($"'{paramName}' must not be equal to '{other}'."));

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is negative or
    /// greater than other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    /// <param name="other"> The value to compare against. </param>
    [DoesNotReturn]
    private static void ThrowNegativeOrGreater<T>(string paramName, T other) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            FormattableStringEx.CurrentCulture($"'{paramName}' must be non-negative and less than or equal to '{other}'."));

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> because the specified argument is negative or
    /// greater than or equal to other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    /// <param name="other"> The value to compare against. </param>
    [DoesNotReturn]
    private static void ThrowNegativeOrGreaterOrEqual<T>(string paramName, T other) =>
        throw new ArgumentOutOfRangeException(
            paramName,
            FormattableStringEx.CurrentCulture($"'{paramName}' must be non-negative and less than '{other}'."));

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is zero.
    /// </summary>
    /// <param name="value"> The argument to validate. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfZero(
        int value,
        [CallerArgumentExpression(nameof(value))] string paramName = null)
    {
        // Only exact zero is rejected; negative values pass. Use ThrowIfNegativeOrZero to require
        // a positive count.
        if (value is 0)
        {
            // The message names only the parameter, not the value. The bound is fixed, so plain
            // interpolation needs no culture.
            ThrowZero(paramName);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is negative.
    /// </summary>
    /// <param name="value"> The argument to validate. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfNegative(
        int value,
        [CallerArgumentExpression(nameof(value))] string paramName = null)
    {
        // Zero passes, so the smallest accepted value is 0.
        if (value < 0)
        {
            // The message states the allowed range, not the rejected value.
            ThrowNegative(paramName);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is negative or
    /// zero.
    /// </summary>
    /// <param name="value"> The argument to validate. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfNegativeOrZero(
        int value,
        [CallerArgumentExpression(nameof(value))] string paramName = null)
    {
        // Rejects everything below 1. Example: 0 and -5 throw, 1 passes.
        if (value <= 0)
        {
            // Used for sizes that must hold at least one item, such as a chunk size.
            ThrowNegativeOrZero(paramName);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is equal to
    /// other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="value"> The argument to check. </param>
    /// <param name="other"> The value to compare against. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfEqual<T>(
        T value,
        T other,
        [CallerArgumentExpression(nameof(value))] string paramName = null) where T : IEquatable<T>
    {
        // EqualityComparer<T>.Default uses the type's IEquatable<T>.Equals. It also compares null
        // references without calling a method on null.
        if (EqualityComparer<T>.Default.Equals(value, other))
        {
            // The message shows the forbidden value, formatted with the current culture.
            ThrowEqual(value, other, paramName);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is greater
    /// than other.
    /// </summary>
    /// <typeparam name="T"> The type of the values to compare. </typeparam>
    /// <param name="value"> The argument to check. </param>
    /// <param name="other"> The value to compare against. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfGreaterThan<T>(
        T value,
        T other,
        [CallerArgumentExpression(nameof(value))] string paramName = null) where T : IComparable<T>
    {
        // Equal values pass, so the bound is inclusive. Example: (5, 5) passes and (6, 5) throws.
        // CompareTo is called on value, so a reference-type value must not be null.
        if (value.CompareTo(other) > 0)
        {
            // Only the bound goes into the message. It is formatted with the current culture, so a
            // 1.5 bound shows as "1,5" under a comma-decimal culture.
            ThrowGreater(paramName, other);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is greater
    /// than or equal to other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="value"> The argument to check. </param>
    /// <param name="other"> The value to compare against. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfGreaterThanOrEqual<T>(
        T value,
        T other,
        [CallerArgumentExpression(nameof(value))] string paramName = null) where T : IComparable<T>
    {
        // Equal values throw, so the bound is exclusive. Example: (5, 5) throws and (4, 5) passes,
        // as for an index checked against a length.
        if (value.CompareTo(other) >= 0)
        {
            // The message gives the bound the value must stay below.
            ThrowGreaterOrEqual(paramName, other);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is less than
    /// other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="value"> The argument to check. </param>
    /// <param name="other"> The value to compare against. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfLessThan<T>(
        T value,
        T other,
        [CallerArgumentExpression(nameof(value))] string paramName = null) where T : IComparable<T>
    {
        // Equal values pass. Example: (3, 3) passes and (2, 3) throws.
        if (value.CompareTo(other) < 0)
        {
            // The message gives the lowest accepted value.
            ThrowLess(paramName, other);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is less than
    /// or equal to other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="value"> The argument to check. </param>
    /// <param name="other"> The value to compare against. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfLessThanOrEqual<T>(
        T value,
        T other,
        [CallerArgumentExpression(nameof(value))] string paramName = null) where T : IComparable<T>
    {
        // Equal values throw, so the value must be strictly above other. Example: (3, 3) throws
        // and (4, 3) passes.
        if (value.CompareTo(other) <= 0)
        {
            // The message gives the bound the value must exceed.
            ThrowLessOrEqual(paramName, other);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is not equal
    /// to other.
    /// </summary>
    /// <typeparam name="T"> The type of the value to compare. </typeparam>
    /// <param name="value"> The argument to check. </param>
    /// <param name="other"> The value to compare against. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfNotEqual<T>(
        T value,
        T other,
        [CallerArgumentExpression(nameof(value))] string paramName = null) where T : IEquatable<T>
    {
        // Any value other than other throws. Equality follows the same comparer rules as
        // ThrowIfEqual.
        if (!EqualityComparer<T>.Default.Equals(value, other))
        {
            // Unlike the other bound checks, this message includes the rejected value as well as
            // other.
            ThrowNotEqual(paramName, value, other);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is negative or
    /// greater than other.
    /// </summary>
    /// <param name="value"> The argument to check. </param>
    /// <param name="other"> The value to compare against. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfNegativeOrGreaterThan(
        int value,
        int other,
        [CallerArgumentExpression(nameof(value))] string paramName = null)
    {
        // Accepts the closed range 0..other. Example: with other = 3, values 0 to 3 pass. A
        // negative other rejects every value.
        if (value < 0 || value > other)
        {
            // One exception covers both ends of the range, so the message states both bounds.
            ThrowNegativeOrGreater(paramName, other);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentOutOfRangeException"/> if the specified argument is negative or
    /// greater than or equal to other.
    /// </summary>
    /// <param name="value"> The argument to check. </param>
    /// <param name="other"> The value to compare against. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfNegativeOrGreaterThanOrEqual(
        int value,
        int other,
        [CallerArgumentExpression(nameof(value))] string paramName = null)
    {
        // Accepts 0..other-1, which fits an index checked against a count. Example: with other =
        // 3, values 0 to 2 pass. If other is 0 or less, every value throws.
        if (value < 0 || value >= other)
        {
            // The message reports the exclusive upper bound.
            ThrowNegativeOrGreaterOrEqual(paramName, other);
        }
    }
}
