/*
 * Defines an attribute carrying a byte array of flags; the single-byte constructor wraps its byte
 * so both constructors yield an array.
 */
namespace System.Runtime.CompilerServices;

[global::System.AttributeUsage(
    global::System.AttributeTargets.Class | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Parameter | global::System.AttributeTargets.ReturnValue | global::System.AttributeTargets.GenericParameter,
    AllowMultiple = false,
    Inherited = false)]
internal sealed partial class NullableAttribute : global::System.Attribute
{
    public NullableAttribute(byte a)
    {
        // The collection expression builds a new one-element array; for example, a = 1 gives { 1
        // }.
        this.NullableFlags = [a];
    }
    /// <summary>
    /// Stores the array argument as given.
    /// </summary>
    public NullableAttribute(byte[] a)
    {
        this.NullableFlags = a;
    }
}
