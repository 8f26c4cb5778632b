/*
 * A method-only attribute that stores one InvokeUsingType value and defaults to InvokeAsync when
 * constructed without arguments.
 */
namespace ZallaRen.ClientContract.Publish;

[System.AttributeUsage(System.AttributeTargets.Method)]
internal class InvocationType : System.Attribute
{
    public InvocationType(InvokeUsingType IncomingInvocationType = InvokeUsingType.InvokeAsync)
    {
        this.IncomingInvocationType = IncomingInvocationType;
    }

    public InvokeUsingType IncomingInvocationType { get; set; }
}
