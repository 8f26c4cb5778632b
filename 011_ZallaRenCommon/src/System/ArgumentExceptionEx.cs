using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ZallaRen.Common.Extensions;

namespace System;

/// <summary>
/// Provides methods for extending the functionality of the <see cref="ArgumentException"/> class.
/// </summary>
public static class ArgumentExceptionEx
{
    /// <summary>
    /// Throws an <see cref="ArgumentNullException"/> if the specified argument is null; otherwise
    /// an <see cref="ArgumentException"/>.
    /// </summary>
    /// <param name="argument"> The argument to validate. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated.
    /// </param>
    [DoesNotReturn]
    private static void Throw(string argument, string paramName)
    {
        // A null argument leaves through here with ArgumentNullException. Getting past this call
        // means the string was empty, so the empty-string error follows.
        ArgumentNullExceptionEx.ThrowIfNull(argument, paramName);

        throw new ArgumentException("The value cannot be an empty string.", paramName);
    }

    /// <summary>
    /// Throws an exception if the specified argument is null or empty.
    /// </summary>
    /// <param name="argument"> The argument to validate. </param>
    /// <param name="paramName">
    /// The name of the parameter that is being validated. The default value is automatically
    /// determined by the compiler.
    /// </param>
    public static void ThrowIfNullOrEmpty(
        [NotNull] string argument,
        [CallerArgumentExpression(nameof(argument))] string paramName = null)
    {
        if (StringExtensions.IsNullOrEmpty(argument))
        {
            // Null and empty share one check. Throw decides which of the two exception types is
            // raised.
            Throw(argument, paramName);
        }
    }
}
