/*
 * This module-level attribute stores the single integer passed to its constructor in Version.
 */
#nullable enable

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
