/*
 * This attribute holds a single name string and may appear once on a class, struct, enum, method,
 * property, field, event, interface or delegate, and it is not inherited. The constructor stores
 * the name in gk, and Name reads it back.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class ExtensionMarkerAttribute : System.Attribute
    {
        public string Name => gk;

        public ExtensionMarkerAttribute(string name)
        {
            gk = name;
        }
    }
}
