using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Contains extension methods for <see cref="IConverter"/>.
/// </summary>
public static class ConverterExtensions
{
    /// <summary>
    /// Changes the type of <paramref name="value"/> to type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">The resulting type of the change operation.</typeparam>
    /// <param name="this">Converter on which the operation is performed.</param>
    /// <param name="value">The object to be converted.</param>
    /// <returns>
    /// An object of <typeparamref name="T"/> whose value is equivalent to <paramref name="value"/>.
    /// </returns>
    [return: NotNullIfNotNull(nameof(value))]
    public static T ChangeType<T>(this IConverter @this, object value) =>
        (T)@this.ChangeType(typeof(T), value)!;

    /// <summary>
    /// Attempts to change the type of <paramref name="value"/> to type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">The resulting type of the change operation.</typeparam>
    /// <param name="this">Converter on which the operation is performed.</param>
    /// <param name="value">The object to be converted.</param>
    /// <param name="result">
    /// When this method returns, contains an object of type <typeparamref name="T"/> whose
    /// value is equivalent to <paramref name="value"/>.
    /// This parameter is passed uninitialized.
    /// </param>
    /// <returns>True if the type was changed successfully, otherwise false.</returns>
    public static bool TryChangeType<T>(this IConverter @this, object value,
        [NotNullWhen(true)] out T result)
    {
        // A conversion that succeeds still returns false unless its result is a T. A null result
        // is never a T, so it fails here too.
        if (@this.TryChangeType(typeof(T), value, out object geneircValue) && geneircValue is T valid)
        {
            result = valid;
            return true;
        }

        // On failure result is default(T): zero for value types, null for references.
        result = default;
        return false;
    }
}
