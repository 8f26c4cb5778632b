/*
 * An internal enum of four invocation modes, read by the InvocationType attribute.
 */
namespace ZallaRen.ClientContract;

internal enum InvokeUsingType
{
    InvokeAsync,
    InvokeUnreliableAsync,
    InvokeReliableWithTimeoutAsync,
    InvokeReliableAsync,
}
