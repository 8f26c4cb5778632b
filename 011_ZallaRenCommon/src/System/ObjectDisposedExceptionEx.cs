using System.Diagnostics.CodeAnalysis;

namespace System;

/// <summary>
/// Provides methods for extending the functionality of the
/// <see cref="ObjectDisposedException"/> class.
/// </summary>
public static class ObjectDisposedExceptionEx
{
    /// <summary>
    /// Throws an <see cref="ObjectDisposedException"/> for the specified instance.
    /// </summary>
    /// <param name="instance"> The instance that has been disposed of. </param>
    [DoesNotReturn]
    private static void Throw(object instance) =>
        throw new ObjectDisposedException(instance?.GetType().FullName);

    /// <summary>
    /// Throws an <see cref="ObjectDisposedException"/> if the condition is true.
    /// </summary>
    /// <param name="condition"> Whether to throw the exception. </param>
    /// <param name="instance"> The instance to check. </param>
    public static void ThrowIf(
        [DoesNotReturnIf(true)] bool condition, object instance)
    {
        // The DoesNotReturnIf(true) attribute tells flow analysis that code after this call runs
        // only when condition was false.
        if (condition)
        {
            // A null instance is allowed. The exception then carries a null object name.
            Throw(instance);
        }
    }
}
