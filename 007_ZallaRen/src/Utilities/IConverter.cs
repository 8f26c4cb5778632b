/*
 * Declares type conversion of objects and text, either reporting failure through a bool or
 * returning the converted value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Unit;

namespace ZallaRen.Utilities;

/// <summary>
/// Converter service that can be accessed from dependency injection.
/// </summary>
public interface IConverter
{
    #region Public methods

    /// <summary>
    /// NotNullIfNotNull tells callers that result is non-null whenever value was non-null.
    /// </summary>
    bool TryChangeType(
        Type type,
        object? value,
        [NotNullIfNotNull(nameof(value))] out object? result);

    bool TryChangeType(
        TypeCode typeCode,
        object? value,
        [NotNullIfNotNull(nameof(value))] out object? result);

    [return: NotNullIfNotNull(nameof(value))]
    object? ChangeType(
        Type type,
        object? value);

    /// <summary>
    /// The span overload is annotated to never return null.
    /// </summary>
    [return: NotNull]
    object ChangeType(
        TypeCode typeCode,
        ReadOnlySpan<char> text);

    [return: NotNullIfNotNull(nameof(value))]
    object? ChangeType(
        TypeCode typeCode,
        object? value);

    #endregion
}
