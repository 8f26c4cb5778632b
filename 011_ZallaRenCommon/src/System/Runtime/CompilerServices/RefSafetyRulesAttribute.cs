/*
 * Module-level attribute storing the integer version of the ref safety rules the module follows.
 */
#nullable disable warnings

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        public RefSafetyRulesAttribute(int a)
        {
            this.Version = a;
        }
    }
}
