using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace System;

/// <summary>
/// Provides methods for extending the functionality of the <see cref="ArgumentNullException"/> class.
/// </summary>
public static class ArgumentNullExceptionEx
{
    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/> if the specified argument is null.
    /// </summary>
    /// <param name="argument"> The argument to validate. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfNull(
        nint argument,
        [CallerArgumentExpression(nameof(argument))] string paramName = null)
    {
        // A zero pointer counts as null here, so native handles get the same ArgumentNullException
        // as object references.
        if (argument == IntPtr.Zero)
        {
            Throw(paramName);
        }
    }

    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/>.
    /// </summary>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    [DoesNotReturn]
    private static void Throw(string paramName) => throw new ArgumentNullException(paramName);

    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/> if the specified argument is null.
    /// </summary>
    /// <param name="argument"> The argument to validate. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfNull(
        [NotNull] this object argument,
        [CallerArgumentExpression(nameof(argument))] string paramName = null)
    {
        // The `is null` pattern never calls a user-defined == operator, so a type that overloads
        // equality cannot hide a null reference.
        if (argument is null)
        {
            Throw(paramName);
        }
    }
}
