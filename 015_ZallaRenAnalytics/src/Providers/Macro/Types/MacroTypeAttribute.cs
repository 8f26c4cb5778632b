/*
 * Attribute that tags classes, interfaces, methods, properties, parameters or return values with a
 * store and name pair, plus an optional nested name and underlying .NET type; one target may carry
 * several.
 */
using System;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = true)]
    public sealed class MacroTypeAttribute : Attribute
    {
        public MacroTypeAttribute(string store, string name)
        {
            Store = store;
            Name = name;
        }

        public string Store { get; }

        public string Name { get; }

        public string NestedName { get; set; }

        public Type UnderlyingType { get; set; }
    }
}
