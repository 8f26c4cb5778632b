/*
 * Data-free marker attribute that can be placed on methods and properties.
 */
using System;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class MacroFunctionAttribute : Attribute
    {
        public MacroFunctionAttribute()
        {
        }
    }
}
