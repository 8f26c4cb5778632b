/// <summary>
/// Throws a bare InvalidOperationException, with no message, from one shared static method.
/// </summary>
internal sealed class ThrowHelper
{
    internal static void ThrowInvalidOperationException()
    {
        throw new System.InvalidOperationException();
    }
}
