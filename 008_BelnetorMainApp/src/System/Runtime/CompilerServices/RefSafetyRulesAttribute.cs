/*
 * Declares a module-level attribute, allowed once and not inherited, that stores the integer
 * passed to its constructor in Version.
 */
using System;


namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module,
    AllowMultiple = false,
    Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int a)
        {
            Version = a;
        }
    }
}
