/*
 * Throws a parameterless InvalidOperationException, with no message, from a static helper.
 */
using System;

internal sealed class ThrowHelper
{
    internal static void ThrowInvalidOperationException()
    {
        throw new InvalidOperationException();
    }
}
