/*
 * Data-free attribute applicable only to methods, used purely as a marker.
 */
using System;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MacroConstructorAttribute : Attribute
    {
        public MacroConstructorAttribute()
        {
        }
    }
}
